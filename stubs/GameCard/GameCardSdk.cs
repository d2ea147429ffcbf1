// Stand-in for the Android GameCard library (com.talvitec.gamecard.*), written from the calls of the C# GameCard SDK:
// one GameCardSdk singleton with its Options, new offers of each type, scheduled offers kept with their time (a daily
// one at the start of the next daily time window, a game-event one at the date given; in test mode every delay is
// shortened as a day is to the test-mode time scale), presenting a card, and the player collecting it: the reward is
// serialized with ObjectOutputStream and kept as Base64 (NO_PADDING|NO_WRAP) under a new key in the rewards
// SharedPreferences; each step appends a "millis,type" metric to the metrics SharedPreferences.
// Hooks for the host and the tests (the device's part):
//   GameCardSdk.CollectDueCards(double secondsAhead = 0): the player collects every scheduled card that is due now
//     (or within secondsAhead seconds), in order of due time; returns how many cards were shown.
//   GameCardSdk.Reset(int seed = 0): clears the options and the schedule and seeds the spinner's System.Random.
using System;
using System.Collections.Generic;
using System.Linq;
using android.content;
using com.talvitec.gamecard.offer;
using java.util;

namespace com.talvitec.gamecard.unity
{
	public class GameCardReceiver
	{
		public const string SHARED_PREFERENCE_ID_REWARDS = "gamecard_rewards";
		public const string SHARED_PREFERENCE_ID_METRICS = "gamecard_metrics";
	}
}

namespace com.talvitec.gamecard
{
	public class GameCardSdk
	{
		internal const long DAY = 86400000;
		private static GameCardSdk instance;
		private static System.Random random = new System.Random();
		private Options options;
		private List<RewardOffer> scheduled;

		private GameCardSdk()
		{
			Clear();
		}

		private void Clear()
		{
			options = new Options();
			scheduled = new List<RewardOffer>();
		}

		internal static long Now
		{
			get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		}

		public static void Reset(int seed = 0)
		{
			instance?.Clear();
			random = new System.Random(seed);
		}

		public static int CollectDueCards(double secondsAhead = 0)
		{
			long due = Now + (long)(secondsAhead * 1000);
			List<RewardOffer> cards = instance == null ? new List<RewardOffer>() : instance.scheduled.Where(o => o.scheduledTime.getTime() <= due).OrderBy(o => o.scheduledTime.getTime()).ToList();
			foreach (RewardOffer offer in cards)
				instance.presentRewardOffer(com.unity3d.player.UnityPlayer.currentActivity, offer);
			return cards.Count;
		}

		public static GameCardSdk getInstance()
		{
			return instance ?? (instance = new GameCardSdk());
		}

		public void init(Context context)
		{
		}

		public Options getOptions()
		{
			return options;
		}

		public RewardOffer getRewardOffer(int type)
		{
			return getRewardOffer(type, null);
		}

		public RewardOffer getRewardOffer(int type, string name)
		{
			RewardOffer offer;
			switch (type)
			{
				case Reward.TYPE_DAILY: offer = new DailyRewardOffer(); break;
				case Reward.TYPE_TIME_REDUCTION: offer = new TimeReductionRewardOffer(); break;
				case Reward.TYPE_TURN_REMINDER: offer = new TurnReminderRewardOffer(); break;
				case Reward.TYPE_OPTIN: offer = new OptInRewardOffer(); break;
				case Reward.TYPE_RESOURCE: offer = new ResourceRewardOffer(); break;
				default: throw new ArgumentException("java.lang.IllegalArgumentException: reward offer type " + type);
			}
			if (name != null)
				offer.name = name;
			return offer;
		}

		public ArrayList getScheduledRewardOffers()
		{
			return new ArrayList(scheduled.OrderBy(o => o.scheduledTime.getTime()));
		}

		internal void Schedule(Context context, RewardOffer offer, long when, bool daily)
		{
			long now = Now;
			offer.daily = daily;
			offer.scheduledTime = new Date(now + (long)(Math.Max(0, when - now) * options.DayLength / DAY));
			offer.lifetime = options.DayLength;
			scheduled.Remove(offer);
			scheduled.Add(offer);
			Metric(context, offer, "scheduled");
		}

		internal long NextDailyWindow()
		{
			DateTime now = DateTime.Now;
			DateTime start = now.Date.AddHours(options.WindowStartHour);
			return new DateTimeOffset(start > now ? start : start.AddDays(1)).ToUnixTimeMilliseconds();
		}

		public void scheduleDailyRewardOffer(Context context, RewardOffer offer)
		{
			Schedule(context, offer, NextDailyWindow(), true);
		}

		public void scheduleGameEventRewardOffer(Context context, RewardOffer offer)
		{
			Schedule(context, offer, Now, false);
		}

		public void scheduleGameEventRewardOffer(Context context, RewardOffer offer, Date when)
		{
			Schedule(context, offer, when.getTime(), false);
		}

		public void cancelRewardOffer(Context context, RewardOffer offer)
		{
			if (scheduled.Remove(offer))
				Metric(context, offer, "cancelled");
		}

		public void clearDailyRewardOffers(Context context)
		{
			scheduled.RemoveAll(o => o.daily);
		}

		public void clearGameEventRewardOffers(Context context)
		{
			scheduled.RemoveAll(o => !o.daily);
		}

		public void presentRewardOffer(Context context, RewardOffer offer)
		{
			scheduled.Remove(offer);
			Metric(context, offer, "presented");
			if (offer.isExpired())
			{
				Metric(context, offer, "expired");
				return;
			}
			Reward reward = offer.Collect(random);
			if (offer is OptInRewardOffer)
				options.setOptInStatus(Options.OPT_IN_STATUS_SUBSCRIBED);
			java.io.ByteArrayOutputStream bytes = new java.io.ByteArrayOutputStream();
			java.io.ObjectOutputStream output = new java.io.ObjectOutputStream(bytes);
			output.writeObject(reward);
			output.close();
			PutNew(context, unity.GameCardReceiver.SHARED_PREFERENCE_ID_REWARDS, "reward_", android.util.Base64.encodeToString(bytes.toByteArray(), android.util.Base64.NO_PADDING | android.util.Base64.NO_WRAP));
			Metric(context, offer, "collected");
		}

		// The settings screen is the device's UI; the host and tests set the options through the SDK instead.
		public void showTestModeSettings(Context context)
		{
		}

		private static void Metric(Context context, RewardOffer offer, string step)
		{
			PutNew(context, unity.GameCardReceiver.SHARED_PREFERENCE_ID_METRICS, "metric_", Now + "," + RewardOffer.Kinds[offer.getType()] + "_" + step);
		}

		// Keeps value under a new key, prefix and a fresh id, in the named SharedPreferences.
		private static void PutNew(Context context, string preferences, string prefix, string value)
		{
			context.getSharedPreferences(preferences, Context.MODE_PRIVATE | Context.MODE_MULTI_PROCESS).edit()
				.putString(prefix + Guid.NewGuid().ToString("N"), value).apply();
		}

		public class Options
		{
			public const int DAILY_TIME_WINDOW_MORNING = 0;
			public const int DAILY_TIME_WINDOW_AFTERNOON = 1;
			public const int DAILY_TIME_WINDOW_EVENING = 2;
			public const int OPT_IN_STATUS_UNKNOWN = 0;
			public const int OPT_IN_STATUS_SUBSCRIBED = 1;
			public const int OPT_IN_STATUS_UNSUBSCRIBED = 2;
			public const string OPT_IN_GAMECARD_TYPE_DAILY = "daily";
			public const string OPT_IN_GAMECARD_TYPE_RESCUE = "rescue";
			public const int TIME_SCALE_DISABLED = 0;
			public const int TIME_SCALE_1_MINUTE = 1;
			public const int TIME_SCALE_10_MINUTES = 2;
			public const int TIME_SCALE_30_MINUTES = 3;
			public const int TIME_SCALE_1_HOUR = 4;
			private static readonly int[] windowStartHours = { 8, 13, 19 };
			private static readonly long[] dayLengths = { DAY, 60000, 600000, 1800000, 3600000 };

			private int dailyTimeWindow = DAILY_TIME_WINDOW_MORNING;
			private int optInStatus = OPT_IN_STATUS_UNKNOWN;
			private int timeScale = TIME_SCALE_DISABLED;
			private readonly OptInRewardOffer optInRewardOffer = new OptInRewardOffer();
			private readonly Dictionary<string, bool> optInEnabled = new Dictionary<string, bool>(), optInStatusForType = new Dictionary<string, bool>();
			private HashMap soundResources, stringResources, drawableResources;

			internal int WindowStartHour
			{
				get { return windowStartHours[dailyTimeWindow]; }
			}

			internal long DayLength
			{
				get { return dayLengths[timeScale]; }
			}

			public int getDailyTimeWindow()
			{
				return dailyTimeWindow;
			}

			// Daily offers already scheduled move to the new window.
			public void setDailyTimeWindow(Context context, int window)
			{
				dailyTimeWindow = window;
				GameCardSdk sdk = getInstance();
				foreach (RewardOffer offer in sdk.scheduled.Where(o => o.daily).ToList())
					sdk.Schedule(context, offer, sdk.NextDailyWindow(), true);
			}

			public OptInRewardOffer getOptInRewardOffer()
			{
				return optInRewardOffer;
			}

			public int getOptInStatus()
			{
				return optInStatus;
			}

			public void setOptInStatus(int status)
			{
				optInStatus = status;
			}

			public bool isOptInForGameCardTypeEnabled(string type)
			{
				return optInEnabled.TryGetValue(type, out bool enabled) && enabled;
			}

			public void setOptInForGameCardTypeEnabled(string type, bool enabled)
			{
				optInEnabled[type] = enabled;
			}

			public bool getOptInStatusForGameCardType(string type)
			{
				return optInStatusForType.TryGetValue(type, out bool status) && status;
			}

			public void setOptInStatusForGameCardType(string type, bool status)
			{
				optInStatusForType[type] = status;
			}

			public void setSoundResources(HashMap resources)
			{
				soundResources = resources;
			}

			public void setStringResources(HashMap resources)
			{
				stringResources = resources;
			}

			public void setDrawableResources(HashMap resources)
			{
				drawableResources = resources;
			}

			public int getTimeScale()
			{
				return timeScale;
			}

			public void setTestModeTimeScale(int scale)
			{
				timeScale = scale;
			}
		}
	}
}
