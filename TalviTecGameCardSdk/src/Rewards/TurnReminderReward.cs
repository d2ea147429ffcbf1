/*
 * Wraps a turn-reminder reward, adding whether a video was watched, which is queried from the Java
 * object on each read.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk.Rewards
{
    public class TurnReminderReward : Reward
    {
        public TurnReminderReward(AndroidJavaObject obj) : base(obj)
        {
        }

        public bool IsWatchedVideo
        {
            get { return obj.Call<bool>("isWatchedVideo"); }
        }
    }
}
