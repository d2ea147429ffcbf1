/*
 * Wraps a turn-reminder offer, adding nothing beyond the shared RewardOffer properties.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk.Offers
{
    public class TurnReminderRewardOffer : RewardOffer
    {
        internal TurnReminderRewardOffer(AndroidJavaObject obj) : base(obj)
        {
        }
    }
}
