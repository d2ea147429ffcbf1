/*
 * Wraps a daily reward, adding its total reward value, which is read from the Java object on each
 * access.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk.Rewards
{
    public class DailyReward : Reward
    {
        public DailyReward(AndroidJavaObject obj) : base(obj)
        {
        }

        public int TotalRewardValue
        { 
            get { return obj.Call<int>("getTotalRewardValue"); }
        }
    }
}
