/*
 * Declares public option enums; DailyRewardOffer converts SpinnerMode to and from Java integer
 * constants, while the rest are plain value sets.
 */
using UnityEngine;

namespace TalviTec.GameCardSdk
{
    public enum DailyTimeWindow { Afternoon, Evening, Morning }

    public enum OptInGameCardType { Daily, Rescue }

    public enum OptInStatus { Subscribed, Unknown, Unsubscribed }

    public enum SpinnerMode { AfterVideo, BeforeVideo, NoSpinner }

    public enum TimeScale { OneHour, OneMinute, TenMinutes, ThirtyMinutes, Disabled }
}
