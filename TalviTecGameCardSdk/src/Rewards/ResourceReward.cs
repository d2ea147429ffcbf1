/*
 * Wraps a resource reward, adding its reward value, its total reward value and whether a video was
 * watched, each read live from Java.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk.Rewards
{
    public class ResourceReward : Reward
    {
        public ResourceReward(AndroidJavaObject obj) : base(obj)
        {
        }

        public int RewardValue
        { 
            get { return obj.Call<int>("getRewardValue"); }
        }

        public int TotalRewardValue
        { 
            get { return obj.Call<int>("getTotalRewardValue"); }
        }

        public bool WatchedVideo
        {
            get { return obj.Call<bool>("isWatchedVideo"); }
        }
    }
}
