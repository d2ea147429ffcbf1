/*
 * Wraps a time-reduction offer, adding nothing beyond the shared RewardOffer properties.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk.Offers
{
    public class TimeReductionRewardOffer : RewardOffer
    {
        internal TimeReductionRewardOffer(AndroidJavaObject obj) : base(obj)
        {
        }
    }
}
