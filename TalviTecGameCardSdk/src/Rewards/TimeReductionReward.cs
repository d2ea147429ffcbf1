/*
 * Wraps a time-reduction reward, adding nothing beyond the shared Reward properties.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk.Rewards
{
    public class TimeReductionReward : Reward
    {
        public TimeReductionReward(AndroidJavaObject obj) : base(obj)
        {
        }
    }
}
