// Stand-in for the Appodeal ad network (a service): initialize records the app key and, for rewarded
// video, has a video loaded at once; show plays it at once, calling the listener's shown, finished and
// closed, and counts it in RewardedVideosShown. Set RewardedVideoLoaded false for "no fill", and
// VideoClosedEarly true for a player who closes the video before its end (no finished call).
using System.Collections.Generic;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded();
		void onRewardedVideoShown();
		void onRewardedVideoClosed();
		void onRewardedVideoFinished(int amount, string name);
	}
}

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int REWARDED_VIDEO = 4;

		public static string AppKey;
		public static int InitializedTypes;
		public static bool RewardedVideoLoaded;
		public static int RewardedVideosShown;
		public static int RewardAmount = 1;
		public static string RewardName = "reward";
		public static bool VideoClosedEarly;
		public static List<string> DisabledNetworks = new List<string>();
		static IRewardedVideoAdListener _listener;

		public static void disableNetwork(string network)
		{
			DisabledNetworks.Add(network);
		}

		public static void initialize(string appKey, int adTypes)
		{
			AppKey = appKey;
			InitializedTypes |= adTypes;
			if ((adTypes & REWARDED_VIDEO) != 0) RewardedVideoLoaded = true;
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			_listener = listener;
			if (listener != null && isLoaded(REWARDED_VIDEO)) listener.onRewardedVideoLoaded();
		}

		public static bool isLoaded(int adTypes)
		{
			return (adTypes & REWARDED_VIDEO) != 0 && (InitializedTypes & REWARDED_VIDEO) != 0 && RewardedVideoLoaded;
		}

		public static bool show(int adTypes)
		{
			if (!isLoaded(adTypes)) return false;
			RewardedVideosShown++;
			if (_listener != null)
			{
				_listener.onRewardedVideoShown();
				if (!VideoClosedEarly) _listener.onRewardedVideoFinished(RewardAmount, RewardName);
				_listener.onRewardedVideoClosed();
			}
			return true;
		}
	}
}
