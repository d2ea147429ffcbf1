/*
 * Drives the reward-offer SDK through its singleton: options, offer lookup, scheduling and
 * cancelling, presenting offers and receiving rewards, metrics, and offer expiry. The constructor
 * points the engine at a new data folder, resets the SDK's static state and calls Initialize, so
 * every test starts from an initialised instance. Dispose deletes the folder and ignores an
 * IOException. Offers come from GetRewardOffer, or from Options for the opt-in offer, and are
 * scheduled or presented. Presented offers then show up in ReceiveRewards until they are redeemed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalviTec.GameCardSdk;
using TalviTec.GameCardSdk.Offers;
using TalviTec.GameCardSdk.Rewards;
using UnityEngine;
using Xunit;

public class SdkTests : IDisposable
{
	/// <summary>
	/// Reads Instance on every use rather than caching it.
	/// </summary>
	private static GameCardSdk Sdk => GameCardSdk.Instance;

	private readonly string dir = GameFixture.NewDataPath();

	public SdkTests()
	{
		// The data folder is Application.persistentDataPath, set by the engine stand-in's Reset.
		EngineLoop.Reset(dir, 0);
		com.talvitec.gamecard.GameCardSdk.Reset(1);
		Sdk.Initialize();
	}

	public void Dispose()
	{
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}

	/// <summary>
	/// Sets up the shared daily offer with a spinner before the video, a bonus range from min to
	/// max, and a base reward.
	/// </summary>
	private static DailyRewardOffer Daily(int min, int max, int reward)
	{
		DailyRewardOffer offer = Sdk.GetRewardOffer<DailyRewardOffer>();
		offer.SpinnerMode = SpinnerMode.BeforeVideo;
		offer.MinBonusValue = min;
		offer.BonusValue = max;
		offer.RewardValue = reward;
		return offer;
	}

	[Fact] // S1
	public void Instance_IsOneInitialisedSdk()
	{
		Assert.Same(Sdk, GameCardSdk.Instance);
		Assert.Equal(OptInStatus.Unknown, Sdk.Options.OptInStatus);
	}

	[Fact] // S2
	public void Options_KeepWhatIsSet()
	{
		Sdk.Options.DailyTimeWindow = DailyTimeWindow.Afternoon;
		Sdk.Options.OptInStatus = OptInStatus.Unsubscribed;
		// Enabled and status are separate flags per card type. Enabling Rescue leaves Daily
		// disabled, and setting Daily's status leaves Rescue's unset, as the asserts below show.
		Sdk.Options.SetOptInForGameCardTypeEnabled(OptInGameCardType.Rescue, true);
		Sdk.Options.SetOptInStatusForGameCardType(OptInGameCardType.Daily, true);
		Sdk.Options.StringResources = new Dictionary<string, string> { { "title", "Gift" } };
		Sdk.Options.OptInRewardOffer.MaxRewardValue = 3000;
		Sdk.Options.TestModeTimeScale = TimeScale.OneMinute;
		Assert.Equal(DailyTimeWindow.Afternoon, Sdk.Options.DailyTimeWindow);
		Assert.Equal(OptInStatus.Unsubscribed, Sdk.Options.OptInStatus);
		Assert.True(Sdk.Options.IsOptInForGameCardTypeEnabled(OptInGameCardType.Rescue));
		Assert.False(Sdk.Options.IsOptInForGameCardTypeEnabled(OptInGameCardType.Daily));
		Assert.True(Sdk.Options.GetOptInStatusForGameCardType(OptInGameCardType.Daily));
		Assert.False(Sdk.Options.GetOptInStatusForGameCardType(OptInGameCardType.Rescue));
		Assert.Equal(3000, Sdk.Options.OptInRewardOffer.MaxRewardValue);
		Assert.Equal(TimeScale.OneMinute, Sdk.Options.TestModeTimeScale);
	}

	[Fact] // S3
	public void GetRewardOffer_GivesTheAskedTypeOrNull()
	{
		DailyRewardOffer daily = Sdk.GetRewardOffer<DailyRewardOffer>("gift");
		daily.MinBonusValue = 5;
		daily.SpinnerMode = SpinnerMode.NoSpinner;
		// All four values are compared at once as one tuple.
		Assert.Equal(("gift", Reward.RewardType.Daily, 5, SpinnerMode.NoSpinner), (daily.Name, daily.Type, daily.MinBonusValue, daily.SpinnerMode));
		Assert.Equal(Reward.RewardType.TurnReminder, Sdk.GetRewardOffer<TurnReminderRewardOffer>().Type);
		// The opt-in offer is not handed out here. It comes from Options, as the opt-in test
		// shows.
		Assert.Null(Sdk.GetRewardOffer<OptInRewardOffer>());
	}

	[Fact] // S3: each item setter sends both values
	public void ResourceOffer_ItemSettersKeepTheOtherItem()
	{
		ResourceRewardOffer offer = Sdk.GetRewardOffer<ResourceRewardOffer>();
		offer.Item1RewardValue = 3;
		offer.Item2RewardValue = 7;
		// The second setter left the first item's value in place.
		Assert.Equal((3, 7), (offer.Item1RewardValue, offer.Item2RewardValue));
	}

	[Fact] // S4
	public void ScheduledOffers_AreListedCancelledAndCleared()
	{
		DateTime when = DateTime.Now.AddHours(2);
		TimeReductionRewardOffer reduction = Sdk.GetRewardOffer<TimeReductionRewardOffer>();
		Sdk.ScheduleDailyRewardOffer(Daily(1, 2, 3));
		Sdk.ScheduleGameEventRewardOffer(reduction, when);
		// Game-event offers are listed before daily ones, even though the daily offer was
		// scheduled first.
		Assert.Equal(new[] { Reward.RewardType.TimeReduction, Reward.RewardType.Daily }, Sdk.GetScheduledRewardOffers().Select(o => o.Type));
		// The scheduled time is kept in UTC and checked within one millisecond.
		Assert.Equal(when.ToUniversalTime(), Sdk.GetScheduledRewardOffers().First().ScheduledTime, TimeSpan.FromMilliseconds(1));
		Sdk.CancelRewardOffer(reduction);
		Assert.Equal(Reward.RewardType.Daily, Sdk.GetScheduledRewardOffers().Single().Type);
		// The reduction offer is scheduled again without a time, so the two Clear calls below can
		// be shown to remove only their own kind.
		Sdk.ScheduleGameEventRewardOffer(reduction);
		Sdk.ClearDailyRewardOffers(null);
		Assert.Equal(Reward.RewardType.TimeReduction, Sdk.GetScheduledRewardOffers().Single().Type);
		Sdk.ClearGameEventRewardOffers(null);
		Assert.Empty(Sdk.GetScheduledRewardOffers());
	}

	[Fact] // S4 + S5
	public void PresentedDailyOffer_IsReceivedAndRedeemed()
	{
		Sdk.PresentRewardOffer(Daily(10, 50, 100));
		KeyValuePair<string, Reward> received = Sdk.ReceiveRewards().Single();
		// The total is the base reward plus a bonus from the min-to-max range. For Daily(10, 50,
		// 100) that is 100 + 10 = 110 at least and 100 + 50 = 150 at most.
		Assert.InRange(Assert.IsType<DailyReward>(received.Value).TotalRewardValue, 110, 150);
		Assert.Equal(Reward.RewardType.Daily, received.Value.RewardOffer.Type);
		// Redeeming by key removes the reward, so the next receive is empty.
		Sdk.RedeemReward(received.Key);
		Assert.Empty(Sdk.ReceiveRewards());
	}

	[Fact] // S5: an entry that does not decode is skipped
	public void ReceiveRewards_SkipsUndecodableEntries()
	{
		// Writes a value that is not Base64 straight into the rewards shared preferences, so
		// ReceiveRewards meets it next to the valid reward presented below.
		new android.app.Activity().getSharedPreferences(com.talvitec.gamecard.unity.GameCardReceiver.SHARED_PREFERENCE_ID_REWARDS, 0)
			.edit().putString("bad", "not*base64").commit();
		Sdk.PresentRewardOffer(Sdk.GetRewardOffer<TimeReductionRewardOffer>());
		Assert.IsType<TimeReductionReward>(Sdk.ReceiveRewards().Single().Value);
	}

	[Fact] // S5: the opt-in offer comes from the options and gives an opt-in reward
	public void OptInOffer_GivesOptInRewardInItsRange()
	{
		OptInRewardOffer offer = Sdk.Options.OptInRewardOffer;
		offer.MinRewardValue = 500;
		offer.MaxRewardValue = 600;
		Sdk.PresentRewardOffer(offer);
		// The reward value stays within the Min and Max set on the offer.
		Assert.InRange(Assert.IsType<OptInReward>(Sdk.ReceiveRewards().Single().Value).RewardValue, 500, 600);
	}

	[Fact] // S6
	public void ProcessMetrics_ReadsEachStepAndKeepsThem()
	{
		// The window starts one second early, so timestamps taken within the same clock tick still
		// fall inside it.
		DateTime start = DateTime.UtcNow.AddSeconds(-1);
		TurnReminderRewardOffer reminder = Sdk.GetRewardOffer<TurnReminderRewardOffer>();
		Sdk.ScheduleGameEventRewardOffer(reminder);
		Sdk.PresentRewardOffer(reminder);
		List<MetricEvent> metrics = Sdk.ProcessMetrics().ToList();
		// Sorting makes the check independent of the order in which ProcessMetrics returns the
		// three events.
		Assert.Equal(new[] { "turn_reminder_collected", "turn_reminder_presented", "turn_reminder_scheduled" }, metrics.Select(m => m.MetricType).OrderBy(t => t));
		Assert.All(metrics, m => Assert.InRange(m.Timestamp, start, DateTime.UtcNow));
		// A second call still returns all three metrics, so reading them does not remove them.
		Assert.Equal(3, Sdk.ProcessMetrics().Count());
	}

	[Fact] // S7
	public void ShowTestModeSettings_Opens()
	{
		// Record.Exception returns null when the call completes without throwing.
		Assert.Null(Record.Exception(() => Sdk.ShowTestModeSettings()));
	}

	[Fact] // S8
	public void OfferExpiration_CrossesAsUtcDate()
	{
		DateTime local = new DateTime(2030, 1, 2, 3, 4, 5, 678, DateTimeKind.Local);
		TurnReminderRewardOffer offer = Sdk.GetRewardOffer<TurnReminderRewardOffer>();
		offer.ExpirationTime = local;
		// The local time set is read back as its UTC equivalent, and a time in the future is not
		// expired.
		Assert.Equal((local.ToUniversalTime(), false), (offer.ExpirationTime, offer.IsExpired));
		// A time one minute in the past makes the offer expired.
		offer.ExpirationTime = DateTime.Now.AddMinutes(-1);
		Assert.True(offer.IsExpired);
	}
}
