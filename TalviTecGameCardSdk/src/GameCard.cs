/*
 * Wraps a Java game card library for Unity on Android: each C# wrapper holds an AndroidJavaObject
 * and forwards calls to it through JNI. GameCardSdk is a lazily created singleton over the Java
 * instance, and many of its calls pass the current Unity activity as context. Returned Java
 * objects become C# wrappers by being tested against a table of Java classes. Enum-like options
 * cross the boundary through WrappedEnum, which reads Java static constants once and maps them
 * both ways. Rewards and metrics are read back from Android shared preferences, and rewards stay
 * stored until RedeemReward removes their key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalviTec.GameCardSdk.Offers;
using TalviTec.GameCardSdk.Rewards;
using UnityEngine;

namespace TalviTec.GameCardSdk
{
	/// <summary>
	/// Base for every wrapper: it owns one Java reference in obj and holds the shared conversion
	/// helpers for dates, maps, lists and constants.
	/// </summary>
	public abstract class WrappedAndroidJavaObject : IDisposable
	{
		// Static helpers
		private static AndroidJavaClass JAVA_LANG_CLASS = new AndroidJavaClass("java.lang.Class");
		private static AndroidJavaClass JAVA_UTIL_HASHMAP = new AndroidJavaClass("java.util.HashMap");
		/// <summary>
		/// Looked up once from the HashMap class above, which must already be set; static
		/// initializers run in textual order, so moving this line above that field would leave it
		/// reading a null class.
		/// </summary>
		private static IntPtr JAVA_UTIL_HASHMAP_PUT = AndroidJNIHelper.GetMethodID(JAVA_UTIL_HASHMAP.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
		/// <summary>
		/// Built with GetJavaClassByName, so JAVA_LANG_CLASS must be initialized first, which its
		/// earlier position guarantees. WrapObject takes the first class whose isInstance matches,
		/// so the specific offer and reward classes come before the generic Reward and RewardOffer
		/// entries at the end.
		/// </summary>
		private static IDictionary<AndroidJavaObject, Func<AndroidJavaObject, WrappedAndroidJavaObject>> wrappableClasses = new Dictionary<AndroidJavaObject, Func<AndroidJavaObject, WrappedAndroidJavaObject>>
		{
			{ GetJavaClassByName("com.talvitec.gamecard.GameCardSdk$Options"), (obj) => new GameCardSdkOptions(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.offer.DailyRewardOffer"), (obj) => new DailyRewardOffer(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.offer.TimeReductionRewardOffer"), (obj) => new TimeReductionRewardOffer(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.offer.TurnReminderRewardOffer"), (obj) => new TurnReminderRewardOffer(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.offer.OptInRewardOffer"), (obj) => new OptInRewardOffer(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.offer.ResourceRewardOffer"), (obj) => new ResourceRewardOffer(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.reward.DailyReward"), (obj) => new DailyReward(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.reward.TimeReductionReward"), (obj) => new TimeReductionReward(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.reward.TurnReminderReward"), (obj) => new TurnReminderReward(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.reward.OptInReward"), (obj) => new OptInReward(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.reward.ResourceReward"), (obj) => new ResourceReward(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.Reward"), (obj) => new Reward(obj) },
			{ GetJavaClassByName("com.talvitec.gamecard.RewardOffer"), (obj) => new RewardOffer(obj) },
		};
		/// <summary>
		/// Java Date values count milliseconds from this UTC instant, so every date conversion here
		/// goes through it.
		/// </summary>
		private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		// Backing instance fields
		internal AndroidJavaObject obj;

		protected WrappedAndroidJavaObject(AndroidJavaObject obj)
		{
			this.obj = obj;
		}

		/// <summary>
		/// Reads the static currentActivity field of Unity's player class on each call; only the
		/// class handle is disposed, and the activity object is returned to the caller.
		/// </summary>
		protected static AndroidJavaObject GetActivityContext()
		{
			using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				return player.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}

		private static AndroidJavaObject GetJavaClassByName(string className)
		{
			return JAVA_LANG_CLASS.CallStatic<AndroidJavaObject>("forName", className);
		}

		/// <summary>
		/// Tries each registered Java class in turn and builds the wrapper of the first match. The
		/// result is null if no class matches, or if the wrapper built is not a TObject.
		/// </summary>
		internal static TObject WrapObject<TObject>(AndroidJavaObject obj) where TObject : WrappedAndroidJavaObject
		{
			foreach (var pair in wrappableClasses)
			{
				if (pair.Key.Call<bool>("isInstance", obj))
				{
					return pair.Value(obj) as TObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Implemented explicitly, so callers must go through an IDisposable reference or a using
		/// block; after it runs the wrapper's Java reference can no longer be used.
		/// </summary>
		void IDisposable.Dispose()
		{
			obj.Dispose();
		}

		protected DateTime WrapDate(AndroidJavaObject date)
		{
			return DateTimeFromJavaTimestamp(date.Call<long>("getTime"));
		}

		protected AndroidJavaObject UnwrapDate(DateTime date)
		{
			// Converts to UTC first, then truncates the elapsed milliseconds to a long; for
			// example, 1970-01-01 00:00:01 UTC becomes new Date(1000).
			return new AndroidJavaObject("java.util.Date", (long) (date.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds);
		}

		protected DateTime DateTimeFromJavaTimestamp(long timestamp)
		{
			// Inverse of UnwrapDate: 1000 gives 1970-01-01 00:00:01, with UTC kind, and a negative
			// value gives a date before 1970.
			return UNIX_EPOCH + TimeSpan.FromMilliseconds(timestamp);
		}

		/// <summary>
		/// Copies string pairs into a new Java HashMap by calling put through raw JNI with Java
		/// strings. A null dictionary throws in the foreach before any put. Each call builds a
		/// fresh map.
		/// </summary>
		protected AndroidJavaObject UnwrapDictionary(IDictionary<string, string> dictionary)
		{
			AndroidJavaObject hashMap = new AndroidJavaObject("java.util.HashMap");
			foreach (KeyValuePair<string, string> entry in dictionary)
			{
				IntPtr keyJava = AndroidJNI.NewStringUTF(entry.Key);
				IntPtr valueJava = AndroidJNI.NewStringUTF(entry.Value);
				IntPtr previousJava = AndroidJNI.CallObjectMethod(hashMap.GetRawObject(),
					JAVA_UTIL_HASHMAP_PUT,
					new jvalue[] { new jvalue() { l = keyJava }, new jvalue() { l = valueJava } });
				// The map holds its own references, so the local ones are released each pass.
				AndroidJNI.DeleteLocalRef(keyJava);
				AndroidJNI.DeleteLocalRef(valueJava);
				// Since the source dictionary cannot repeat a key and the map starts empty, put
				// returns no previous value, so this handle is null in practice.
				AndroidJNI.DeleteLocalRef(previousJava);
			}
			return hashMap;
		}

		/// <summary>
		/// Walks the Java list by index; entries that WrapObject cannot turn into a TItem are
		/// dropped, so the result can be shorter than the Java list.
		/// </summary>
		protected IList<TItem> WrapList<TItem>(AndroidJavaObject list) where TItem : WrappedAndroidJavaObject
		{
			IList<TItem> wrappedEntities = new List<TItem>();
			int size = list.Call<int>("size");
			for (int i = 0; i < size; i++)
			{
				AndroidJavaObject obj = list.Call<AndroidJavaObject>("get", i);
				TItem wrappedEntity = WrapObject<TItem>(obj);
				if (wrappedEntity != null)
				{
					wrappedEntities.Add(wrappedEntity);
				}
			}
			return wrappedEntities;
		}

		/// <summary>
		/// Two-way map between a C# enum and the values of named static fields on a Java class, for
		/// example an int constant per time window.
		/// </summary>
		internal class WrappedEnum<TEnum, TValue>
		{
			private IDictionary<TEnum, TValue> valuesForEnumEntries;
			private IDictionary<TValue, TEnum> enumEntriesForValues;

			public WrappedEnum(string containingClassName, IDictionary<TEnum, string> fieldNames)
			{
				valuesForEnumEntries = new Dictionary<TEnum, TValue>();
				enumEntriesForValues = new Dictionary<TValue, TEnum>();
				using (AndroidJavaClass containingClass = new AndroidJavaClass(containingClassName))
				{
					foreach (KeyValuePair<TEnum, string> enumEntry in fieldNames)
					{
						// Each named field is read once, here; if two fields hold the same value,
						// the reverse map's Add throws ArgumentException.
						TValue value = containingClass.GetStatic<TValue>(enumEntry.Value);
						valuesForEnumEntries.Add(enumEntry.Key, value);
						enumEntriesForValues.Add(value, enumEntry.Key);
					}
				}
			}

			public TEnum Wrap(TValue value)
			{
				// Throws KeyNotFoundException for a Java value that none of the named fields held.
				return enumEntriesForValues[value];
			}

			public TValue Unwrap(TEnum enumEntry)
			{
				return valuesForEnumEntries[enumEntry];
			}
		}
	}

	/// <summary>
	/// Singleton facade over the Java SDK instance; obtain it through Instance rather than
	/// constructing it.
	/// </summary>
	public class GameCardSdk : WrappedAndroidJavaObject
	{
		// Global instance
		private static GameCardSdk mInstance = null;

		// Android library classes used in this class but not related to game card SDK instances
		private static AndroidJavaClass GameCardReceiver = new AndroidJavaClass("com.talvitec.gamecard.unity.GameCardReceiver");
		private static AndroidJavaClass Context = new AndroidJavaClass("android.content.Context");
		private static AndroidJavaClass Base64 = new AndroidJavaClass("android.util.Base64");
		private static AndroidJavaClass Arrays = new AndroidJavaClass("java.util.Arrays");

		// Constants from game card SDK libraries
		private static string SHARED_PREFERENCE_ID_REWARDS = GameCardReceiver.GetStatic<string>("SHARED_PREFERENCE_ID_REWARDS");
		/// <summary>
		/// Both preference names are read from the receiver class declared above, so that field
		/// must be initialized before these.
		/// </summary>
		private static string SHARED_PREFERENCE_ID_METRICS = GameCardReceiver.GetStatic<string>("SHARED_PREFERENCE_ID_METRICS");

		/// <summary>
		/// Gets the singleton instance of this class.
		/// </summary>
		public static GameCardSdk Instance
		{
			get
			{
				// The Java instance is fetched on first access only, and later calls return the
				// same wrapper.
				if (mInstance == null)
				{
					using (AndroidJavaClass gameCardSdkClass = new AndroidJavaClass("com.talvitec.gamecard.GameCardSdk"))
					{
						if (gameCardSdkClass != null)
						{
							mInstance = new GameCardSdk(gameCardSdkClass.CallStatic<AndroidJavaObject>("getInstance"));
						}
					}
				}
				return mInstance;
			}
		}

		private GameCardSdk(AndroidJavaObject obj) : base(obj)
		{
		}

		public void Initialize()
		{
			obj.Call("init", GetActivityContext());
		}

		public void CancelRewardOffer(RewardOffer rewardOffer)
		{
			obj.Call("cancelRewardOffer", GetActivityContext(), rewardOffer.obj);
		}

		public void ClearDailyRewardOffers(RewardOffer rewardOffer)
		{
			obj.Call("clearDailyRewardOffers", GetActivityContext());
		}

		public void ClearGameEventRewardOffers(RewardOffer rewardOffer)
		{
			obj.Call("clearGameEventRewardOffers", GetActivityContext());
		}

		public GameCardSdkOptions Options
		{
			get
			{
				return WrapObject<GameCardSdkOptions>(obj.Call<AndroidJavaObject>("getOptions"));
			}
		}

		/// <summary>
		/// Maps the requested wrapper type to a reward type and asks the Java SDK for that offer,
		/// optionally by name. OptInRewardOffer, the base RewardOffer and any other type give null
		/// without a Java call, and so does a returned offer of a different wrapper type.
		/// </summary>
		public TRewardOffer GetRewardOffer<TRewardOffer>(string name) where TRewardOffer : RewardOffer
		{
			Reward.RewardType? rewardType = null;
			if (typeof(TRewardOffer) == typeof(DailyRewardOffer))
			{
				rewardType = Reward.RewardType.Daily;
			}
			else if (typeof(TRewardOffer) == typeof(TimeReductionRewardOffer))
			{
				rewardType = Reward.RewardType.TimeReduction;
			}
			else if (typeof(TRewardOffer) == typeof(TurnReminderRewardOffer))
			{
				rewardType = Reward.RewardType.TurnReminder;
			}
			else if (typeof(TRewardOffer) == typeof(ResourceRewardOffer))
			{
				rewardType = Reward.RewardType.Resource;
			}
			if (rewardType.HasValue)
			{
				// A null name selects the Java overload that takes only the reward type.
				if (name != null)
				{
					return WrapObject<RewardOffer>(obj.Call<AndroidJavaObject>("getRewardOffer", Reward.ENUM_REWARD_TYPE.Unwrap(rewardType.Value), name)) as TRewardOffer;
				}
				return WrapObject<RewardOffer>(obj.Call<AndroidJavaObject>("getRewardOffer", Reward.ENUM_REWARD_TYPE.Unwrap(rewardType.Value))) as TRewardOffer;
			}
			return null;
		}

		public TRewardOffer GetRewardOffer<TRewardOffer>() where TRewardOffer : RewardOffer
		{
			return GetRewardOffer<TRewardOffer>(null);
		}

		public IEnumerable<RewardOffer> GetScheduledRewardOffers()
		{
			return WrapList<RewardOffer>(obj.Call<AndroidJavaObject>("getScheduledRewardOffers"));
		}

		public void PresentRewardOffer(RewardOffer rewardOffer)
		{
			obj.Call("presentRewardOffer", GetActivityContext(), rewardOffer.obj);
		}

		public void ScheduleDailyRewardOffer(RewardOffer rewardOffer)
		{
			obj.Call("scheduleDailyRewardOffer", GetActivityContext(), rewardOffer.obj);
		}

		public void ScheduleGameEventRewardOffer(RewardOffer rewardOffer)
		{
			obj.Call("scheduleGameEventRewardOffer", GetActivityContext(), rewardOffer.obj);
		}

		public void ScheduleGameEventRewardOffer(RewardOffer rewardOffer, DateTime when)
		{
			obj.Call("scheduleGameEventRewardOffer", GetActivityContext(), rewardOffer.obj, UnwrapDate(when));
		}

		public void ShowTestModeSettings()
		{
			obj.Call("showTestModeSettings", GetActivityContext());
		}

		/// <summary>
		/// Reads every entry in the rewards preference file, keyed by its preference key. Each
		/// stored string's bytes are Base64-decoded and read back as a serialized Java object, then
		/// wrapped. Entries are not removed here, so repeated calls return the same rewards until
		/// RedeemReward deletes them.
		/// </summary>
		public IDictionary<string, Reward> ReceiveRewards()
		{
			IDictionary<string, Reward> rewardsToReturn = new Dictionary<string, Reward>();
			var sharedPrefs = GetActivityContext().Call<AndroidJavaObject>("getSharedPreferences",
				SHARED_PREFERENCE_ID_REWARDS, Context.GetStatic<int>("MODE_PRIVATE") | Context.GetStatic<int>("MODE_MULTI_PROCESS"));
			var allEntries = sharedPrefs.Call<AndroidJavaObject>("getAll");
			// The entry set is copied to an array and viewed as a list so it can be walked by
			// index from C#.
			AndroidJavaObject entryList = Arrays.CallStatic<AndroidJavaObject>("asList",
				allEntries.Call<AndroidJavaObject>("entrySet").Call<AndroidJavaObject>("toArray"));
			for (int i = 0, size = entryList.Call<int>("size"); i < size; i++)
			{
				AndroidJavaObject entry = entryList.Call<AndroidJavaObject>("get", i);
				string entryKey = entry.Call<string>("getKey");
				AndroidJavaObject entryValue = entry.Call<AndroidJavaObject>("getValue");
				try
				{
					// Manually deserialize to Base64-decoded bytes due to a platform problem
					// in Android where this gitHub issue applies:
					// https://github.com/facebook/react-native/issues/1270
					AndroidJavaObject reader = new AndroidJavaObject("java.io.ObjectInputStream",
						new AndroidJavaObject("android.util.Base64InputStream", 
							new AndroidJavaObject("java.io.ByteArrayInputStream",
								entryValue.Call<AndroidJavaObject>("getBytes")), 
							Base64.GetStatic<int>("NO_PADDING") | Base64.GetStatic<int>("NO_WRAP")));
						// The value can be null when the deserialized object matches no registered
						// class; entries that throw AndroidJavaException are skipped and left in
						// storage.
						Reward reward = WrapObject<Reward>(reader.Call<AndroidJavaObject>("readObject"));
						rewardsToReturn[entryKey] = reward;
				}
				catch (AndroidJavaException e)
				{
					// Pass
				}
			}
			return rewardsToReturn;
		}

		public void RedeemReward(string key)
		{
			var sharedPrefs = GetActivityContext().Call<AndroidJavaObject>("getSharedPreferences",
				SHARED_PREFERENCE_ID_REWARDS, Context.GetStatic<int>("MODE_PRIVATE") | Context.GetStatic<int>("MODE_MULTI_PROCESS"));
			// apply updates the preferences in memory at once and writes to disk in the
			// background; removing a key that is not present changes nothing.
			sharedPrefs.Call<AndroidJavaObject>("edit").Call<AndroidJavaObject>("remove", key).Call("apply");
		}

		/// <summary>
		/// Reads every entry in the metrics preference file into events without removing any, so
		/// repeated calls return the same events.
		/// </summary>
		public IEnumerable<MetricEvent> ProcessMetrics()
		{
			IList<MetricEvent> metricsToReturn = new List<MetricEvent>();
			var sharedPrefs = GetActivityContext().Call<AndroidJavaObject>("getSharedPreferences",
				SHARED_PREFERENCE_ID_METRICS, Context.GetStatic<int>("MODE_PRIVATE") | Context.GetStatic<int>("MODE_MULTI_PROCESS"));
			var allEntries = sharedPrefs.Call<AndroidJavaObject>("getAll");
			AndroidJavaObject entryList = Arrays.CallStatic<AndroidJavaObject>("asList",
				allEntries.Call<AndroidJavaObject>("entrySet").Call<AndroidJavaObject>("toArray"));
			for (int i = 0, size = entryList.Call<int>("size"); i < size; i++)
			{
				AndroidJavaObject entry = entryList.Call<AndroidJavaObject>("get", i);
				// Each stored value must be the form millis,type: for example "1000,open" becomes
				// 1970-01-01 00:00:01 UTC and "open". Fields after the second are ignored. A value
				// with no comma throws IndexOutOfRangeException, and a non-numeric first field
				// throws FormatException.
				string[] derivedLogData = entry.Call<string>("getValue").Split(new char[] { ',' });
				MetricEvent metricEvent = new MetricEvent(DateTimeFromJavaTimestamp(long.Parse(derivedLogData[0])), derivedLogData[1]);
				metricsToReturn.Add(metricEvent);
			}
			return metricsToReturn;
		}
	}

	/// <summary>
	/// Wraps the Java SDK options object; each property reads or writes the Java side directly,
	/// with nothing cached in C#.
	/// </summary>
	public class GameCardSdkOptions : WrappedAndroidJavaObject
	{
		/// <summary>
		/// Each WrappedEnum reads its Java constants once, when this class is first used.
		/// </summary>
		internal static WrappedEnum<DailyTimeWindow, int> ENUM_DAILY_TIME_WINDOW = 
			new WrappedEnum<DailyTimeWindow, int>("com.talvitec.gamecard.GameCardSdk$Options", 
				new Dictionary<DailyTimeWindow, string>()
				{
					{ DailyTimeWindow.Afternoon, "DAILY_TIME_WINDOW_AFTERNOON" },
					{ DailyTimeWindow.Evening, "DAILY_TIME_WINDOW_EVENING" },
					{ DailyTimeWindow.Morning, "DAILY_TIME_WINDOW_MORNING" },
				});
		internal static WrappedEnum<OptInStatus, int> ENUM_OPT_IN_STATUS =
			new WrappedEnum<OptInStatus, int>("com.talvitec.gamecard.GameCardSdk$Options",
				new Dictionary<OptInStatus, string>()
				{
					{ OptInStatus.Subscribed, "OPT_IN_STATUS_SUBSCRIBED" },
					{ OptInStatus.Unknown, "OPT_IN_STATUS_UNKNOWN" },
					{ OptInStatus.Unsubscribed, "OPT_IN_STATUS_UNSUBSCRIBED" },
				});
		internal static WrappedEnum<OptInGameCardType, string> ENUM_OPT_IN_GAMECARD_TYPE =
			new WrappedEnum<OptInGameCardType, string>("com.talvitec.gamecard.GameCardSdk$Options",
				new Dictionary<OptInGameCardType, string>()
				{
					{ OptInGameCardType.Daily, "OPT_IN_GAMECARD_TYPE_DAILY" },
					{ OptInGameCardType.Rescue, "OPT_IN_GAMECARD_TYPE_RESCUE" },
				});
		internal static WrappedEnum<TimeScale, int> ENUM_TIME_SCALE =
			new WrappedEnum<TimeScale, int>("com.talvitec.gamecard.GameCardSdk$Options",
				new Dictionary<TimeScale, string>()
				{
					{ TimeScale.OneHour, "TIME_SCALE_1_HOUR" },
					{ TimeScale.OneMinute, "TIME_SCALE_1_MINUTE" },
					{ TimeScale.TenMinutes, "TIME_SCALE_10_MINUTES" },
					{ TimeScale.ThirtyMinutes, "TIME_SCALE_30_MINUTES" },
					{ TimeScale.Disabled, "TIME_SCALE_DISABLED" },
				});

		internal GameCardSdkOptions(AndroidJavaObject obj) : base(obj)
		{
		}

		public DailyTimeWindow DailyTimeWindow
		{
			get
			{
				return ENUM_DAILY_TIME_WINDOW.Wrap(obj.Call<int>("getDailyTimeWindow"));
			}
			set
			{
				// This setter passes the activity context along with the value, unlike the other
				// setters in this class.
				obj.Call("setDailyTimeWindow", GetActivityContext(), ENUM_DAILY_TIME_WINDOW.Unwrap(value));
			}
		}

		public OptInRewardOffer OptInRewardOffer
		{
			get
			{
				return WrapObject<OptInRewardOffer>(obj.Call<AndroidJavaObject>("getOptInRewardOffer"));
			}
		}

		public OptInStatus OptInStatus
		{
			get
			{
				return ENUM_OPT_IN_STATUS.Wrap(obj.Call<int>("getOptInStatus"));
			}
			set
			{
				obj.Call("setOptInStatus", ENUM_OPT_IN_STATUS.Unwrap(value));
			}
		}

		public bool IsOptInForGameCardTypeEnabled(OptInGameCardType gameCardType)
		{
			return obj.Call<bool>("isOptInForGameCardTypeEnabled", ENUM_OPT_IN_GAMECARD_TYPE.Unwrap(gameCardType));
		}

		public void SetOptInForGameCardTypeEnabled(OptInGameCardType gameCardType, bool enabled)
		{
			obj.Call("setOptInForGameCardTypeEnabled", ENUM_OPT_IN_GAMECARD_TYPE.Unwrap(gameCardType), enabled);
		}

		public bool GetOptInStatusForGameCardType(OptInGameCardType gameCardType)
		{
			return obj.Call<bool>("getOptInStatusForGameCardType", ENUM_OPT_IN_GAMECARD_TYPE.Unwrap(gameCardType));
		}

		public void SetOptInStatusForGameCardType(OptInGameCardType gameCardType, bool status)
		{
			obj.Call("setOptInStatusForGameCardType", ENUM_OPT_IN_GAMECARD_TYPE.Unwrap(gameCardType), status);
		}

		/// <summary>
		/// Write-only: each assignment builds a new Java HashMap from the dictionary and hands it
		/// to the Java options object, which is also the pattern for the two resource properties
		/// below.
		/// </summary>
		public IDictionary<string, string> SoundResources
		{
			set
			{
				obj.Call("setSoundResources", UnwrapDictionary(value));
			}
		}

		public IDictionary<string, string> StringResources
		{
			set
			{
				obj.Call("setStringResources", UnwrapDictionary(value));
			}
		}

		public IDictionary<string, string> DrawableResources
		{
			set
			{
				obj.Call("setDrawableResources", UnwrapDictionary(value));
			}
		}

		public TimeScale TestModeTimeScale
		{
			get
			{
				return ENUM_TIME_SCALE.Wrap(obj.Call<int>("getTimeScale"));
			}
			set
			{
				obj.Call("setTestModeTimeScale", ENUM_TIME_SCALE.Unwrap(value));
			}
		}
	}

	/// <summary>
	/// Holds one metric read by ProcessMetrics; its values are set only through the constructor.
	/// </summary>
	public class MetricEvent
	{
		public DateTime Timestamp { get; private set; }

		public string MetricType { get; private set; }

		public MetricEvent(DateTime timestamp, string metricType)
		{
			Timestamp = timestamp;
			MetricType = metricType;
		}
	}
}
