// A short console example of the GameCard SDK: initialise, set the options, schedule a daily and a game-event offer,
// list them, present one, receive and redeem the reward and read the metrics.
using System;
using System.IO;
using TalviTec.GameCardSdk;
using TalviTec.GameCardSdk.Offers;
using TalviTec.GameCardSdk.Rewards;

class Program
{
	static void Main()
	{
		// Sets SELLATIX_DATA before Initialize runs, to a new folder under the temp directory
		// named by a GUID without dashes, so every run gets a path of its own.
		Environment.SetEnvironmentVariable("SELLATIX_DATA", Path.Combine(Path.GetTempPath(), "gamecard-example-" + Guid.NewGuid().ToString("N")));
		GameCardSdk sdk = GameCardSdk.Instance;
		sdk.Initialize();
		sdk.Options.TestModeTimeScale = TimeScale.TenMinutes;
		sdk.Options.DailyTimeWindow = DailyTimeWindow.Evening;
		sdk.Options.OptInStatus = OptInStatus.Subscribed;
		sdk.Options.StringResources = new System.Collections.Generic.Dictionary<string, string> { { "daily_title", "Your daily gift" } };
		Console.WriteLine("Options: time scale " + sdk.Options.TestModeTimeScale + ", window " + sdk.Options.DailyTimeWindow + ", opt-in " + sdk.Options.OptInStatus);

		DailyRewardOffer daily = sdk.GetRewardOffer<DailyRewardOffer>("daily-gift");
		daily.SpinnerMode = SpinnerMode.BeforeVideo;
		daily.MinBonusValue = 10;
		daily.BonusValue = 50;
		daily.RewardValue = 100;
		sdk.ScheduleDailyRewardOffer(daily);
		TurnReminderRewardOffer reminder = sdk.GetRewardOffer<TurnReminderRewardOffer>();
		// The reminder is scheduled two hours after the local time of the run.
		sdk.ScheduleGameEventRewardOffer(reminder, DateTime.Now.AddHours(2));
		foreach (RewardOffer offer in sdk.GetScheduledRewardOffers())
			Console.WriteLine("Scheduled: " + offer.Name + " (" + offer.Type + ") at " + offer.ScheduledTime.ToLocalTime() + ", expires " + offer.ExpirationTime.ToLocalTime());

		sdk.PresentRewardOffer(daily);
		// The printed figures are fixed text that match the values set above; they are not read
		// back from the offer.
		Console.WriteLine("Presented " + daily.Name + ": reward 100 plus a spin of 10..50");
		foreach (var pair in sdk.ReceiveRewards())
		{
			// The cast to DailyReward throws InvalidCastException for any received reward of
			// another type.
			Console.WriteLine("Received " + pair.Value.Type + " reward from " + pair.Value.RewardOffer.Name + ": " + ((DailyReward)pair.Value).TotalRewardValue);
			sdk.RedeemReward(pair.Key);
		}
		// A second ReceiveRewards call, made after the redeem loop, reports how many rewards
		// remain.
		Console.WriteLine("Rewards left after redeeming: " + sdk.ReceiveRewards().Count);
		foreach (MetricEvent metric in sdk.ProcessMetrics())
			Console.WriteLine("Metric: " + metric.Timestamp.ToLocalTime().ToString("HH:mm:ss.fff") + " " + metric.MetricType);
	}
}
