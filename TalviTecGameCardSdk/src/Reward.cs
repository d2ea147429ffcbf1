/*
 * Wraps a Java reward object and exposes its offer and its type. The type is read as a Java int
 * and mapped through ENUM_REWARD_TYPE, which RewardOffer also uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalviTec.GameCardSdk
{
    public class Reward : WrappedAndroidJavaObject
    {

        public RewardOffer RewardOffer
        {
            // Each read fetches the offer from Java again and wraps it with WrapObject.
            get { return WrapObject<RewardOffer>(obj.Call<AndroidJavaObject>("getRewardOffer")); }
        }

        public RewardType Type
        {
            get { return ENUM_REWARD_TYPE.Wrap(obj.Call<int>("getType")); }
        }

        public enum RewardType { Daily, TimeReduction, TurnReminder, OptIn, Resource }

        /// <summary>
        /// Pairs each RewardType with the name of a constant on the Java Reward class, so the enum
        /// can be converted to and from the int.
        /// </summary>
        internal static readonly WrappedEnum<RewardType, int> ENUM_REWARD_TYPE = new WrappedEnum<RewardType, int>(
            "com.talvitec.gamecard.Reward",
            new Dictionary<RewardType, string>
            {
                { RewardType.Daily, "TYPE_DAILY" },
                { RewardType.TimeReduction, "TYPE_TIME_REDUCTION" },
                { RewardType.TurnReminder, "TYPE_TURN_REMINDER" },
                { RewardType.OptIn, "TYPE_OPTIN" },
                { RewardType.Resource, "TYPE_RESOURCE" }
            }
        );

        internal Reward(AndroidJavaObject obj) : base(obj)
        {
        }
    }
}
