/*
 * Exposes the minimum and maximum reward values of an opt-in offer, reading and writing them
 * directly on the wrapped Java object.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk.Offers
{
    public class OptInRewardOffer : RewardOffer
    {
        internal OptInRewardOffer(AndroidJavaObject obj) : base(obj)
        {
        }

        public int MinRewardValue
        {
            get { return obj.Call<int>("getMinRewardValue"); }
            set { obj.Call("setMinRewardValue", value); }
        }

        public int MaxRewardValue
        {
            get { return obj.Call<int>("getMaxRewardValue"); }
            set { obj.Call("setMaxRewardValue", value); }
        }
    }
}
