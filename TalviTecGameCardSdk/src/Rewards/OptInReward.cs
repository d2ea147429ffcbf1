/*
 * Wraps an opt-in reward, adding its reward value, which is read from the Java object on each
 * access.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk.Rewards
{
    public class OptInReward : Reward
    {
        public OptInReward(AndroidJavaObject obj) : base(obj)
        {
        }

        public int RewardValue
        { 
            get { return obj.Call<int>("getRewardValue"); }
        }
    }
}
