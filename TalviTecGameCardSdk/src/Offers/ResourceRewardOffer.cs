/*
 * Exposes a resource offer's bonus and two item reward values by forwarding to the wrapped Java
 * object.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk.Offers
{
    public class ResourceRewardOffer : RewardOffer
    {
        internal ResourceRewardOffer(AndroidJavaObject obj) : base(obj)
        {
        }

        public int BonusValue
        {
            get { return obj.Call<int>("getBonusValue"); }
            set { obj.Call("setBonusValue", value); }
        }

        public int Item1RewardValue
        {
            get { return obj.Call<int>("getItem1RewardValue"); }
            // Java takes both item values in one setRewardValues call, so each setter first reads
            // the other value. For example, with Item2 at 5, setting Item1 to 3 sends (3, 5).
            set { obj.Call("setRewardValues", value, Item2RewardValue); }
        }

        public int Item2RewardValue
        {
            get { return obj.Call<int>("getItem2RewardValue"); }
            set { obj.Call("setRewardValues", Item1RewardValue, value); }
        }
    }
}
