/*
 * Exposes a daily reward offer's bonus, minimum bonus, reward value and spinner mode as
 * properties. Every get and set is forwarded to the wrapped Java offer, and nothing is cached on
 * the C# side.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviTec.GameCardSdk.Offers
{
    public class DailyRewardOffer : RewardOffer
    {
        public int BonusValue
        {
            get { return obj.Call<int>("getBonusValue"); }
            set { obj.Call("setBonusValue", value); }
        }

        public int MinBonusValue
        {
            get { return obj.Call<int>("getMinBonusValue"); }
            set { obj.Call("setMinBonusValue", value); }
        }

        public int RewardValue
        {
            get { return obj.Call<int>("getRewardValue"); }
            set { obj.Call("setRewardValue", value); }
        }

        public SpinnerMode SpinnerMode
        {
            // The Java int is mapped to SpinnerMode through ENUM_SPINNER_MODE, and setting
            // converts the value back to the int before the call.
            get { return ENUM_SPINNER_MODE.Wrap(obj.Call<int>("getSpinnerMode")); }
            set { obj.Call("setSpinnerMode", ENUM_SPINNER_MODE.Unwrap(value)); }
        }

        internal DailyRewardOffer(AndroidJavaObject obj) : base(obj)
        {
        }

        /// <summary>
        /// Pairs each SpinnerMode with the name of a constant on the given Java class, which Wrap
        /// and Unwrap use to translate between the enum and the int.
        /// </summary>
        internal static readonly WrappedEnum<SpinnerMode, int> ENUM_SPINNER_MODE = new WrappedEnum<SpinnerMode, int>(
            "com.talvitec.gamecard.offer.DailyRewardOffer",
            new Dictionary<SpinnerMode, string>
            {
                { SpinnerMode.AfterVideo, "SPINNER_MODE_AFTER_VIDEO" },
                { SpinnerMode.BeforeVideo, "SPINNER_MODE_BEFORE_VIDEO" },
                { SpinnerMode.NoSpinner, "SPINNER_MODE_NO_SPINNER" },
            } 
        );
    }
}
