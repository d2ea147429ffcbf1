/*
 * Base wrapper for every offer type. It forwards name, type, expiry and scheduling queries to the
 * Java offer and converts Java dates with WrapDate and UnwrapDate.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk
{

    public class RewardOffer : WrappedAndroidJavaObject
    {

        internal RewardOffer(AndroidJavaObject obj) : base(obj)
        {
        }

        public System.DateTime ExpirationTime
        {
            get { return WrapDate(obj.Call<AndroidJavaObject>("getExpirationTime")); }
            set { obj.Call("setExpirationTime", UnwrapDate(value)); }
        }

        public string Name
        {
            get { return obj.Call<string>("getName"); }
        }

        public System.DateTime ScheduledTime
        {
            get { return WrapDate(obj.Call<AndroidJavaObject>("getScheduledTime")); }
        }

        public Reward.RewardType Type
        {
            get { return Reward.ENUM_REWARD_TYPE.Wrap(obj.Call<int>("getType")); }
        }

        /// <summary>
        /// Answered by the Java object, not computed here from ExpirationTime.
        /// </summary>
        public bool IsExpired
        {
            get { return obj.Call<bool>("isExpired"); }
        }

        /// <summary>
        /// Write-only: there is no getter, so the prefix cannot be read back through this wrapper.
        /// </summary>
        public string LayoutNamePrefix
        {
            set { obj.Call("setLayoutNamePrefix", value); }
        }
    }
}
