// Stand-in for the Android GameCard library's offers and rewards (com.talvitec.gamecard.RewardOffer, .Reward,
// .offer.* and .reward.*), written from the C# GameCard SDK's calls. Collect is the player taking a shown card: the
// reward's values come from the offer's (the spinner lands between the minimum and maximum bonus).
using System;
using com.talvitec.gamecard.reward;
using java.util;

namespace com.talvitec.gamecard
{
	public abstract class RewardOffer : java.io.Serializable
	{
		internal static readonly string[] Kinds = { "daily", "time_reduction", "turn_reminder", "optin", "resource" };
		private readonly int type;
		internal string name;
		internal Date scheduledTime = new Date(), expirationTime;
		internal long lifetime = GameCardSdk.DAY;
		internal bool daily;
		private string layoutNamePrefix;

		protected RewardOffer(int type)
		{
			this.type = type;
			name = Kinds[type];
		}

		internal abstract Reward Collect(System.Random random);

		// A random value from the smaller of a and b to the larger, both included.
		internal static int Between(System.Random random, int a, int b)
		{
			return random.Next(Math.Min(a, b), Math.Max(a, b) + 1);
		}

		public Date getExpirationTime()
		{
			return expirationTime ?? new Date(scheduledTime.getTime() + lifetime);
		}

		public void setExpirationTime(Date date)
		{
			expirationTime = date;
		}

		public string getName()
		{
			return name;
		}

		public Date getScheduledTime()
		{
			return scheduledTime;
		}

		public int getType()
		{
			return type;
		}

		public bool isExpired()
		{
			return GameCardSdk.Now > getExpirationTime().getTime();
		}

		public void setLayoutNamePrefix(string prefix)
		{
			layoutNamePrefix = prefix;
		}
	}

	public class Reward : java.io.Serializable
	{
		public const int TYPE_DAILY = 0;
		public const int TYPE_TIME_REDUCTION = 1;
		public const int TYPE_TURN_REMINDER = 2;
		public const int TYPE_OPTIN = 3;
		public const int TYPE_RESOURCE = 4;
		private readonly RewardOffer rewardOffer;

		internal Reward(RewardOffer rewardOffer)
		{
			this.rewardOffer = rewardOffer;
		}

		public RewardOffer getRewardOffer()
		{
			return rewardOffer;
		}

		public int getType()
		{
			return rewardOffer.getType();
		}
	}
}

namespace com.talvitec.gamecard.offer
{
	public class DailyRewardOffer : RewardOffer
	{
		public const int SPINNER_MODE_AFTER_VIDEO = 0;
		public const int SPINNER_MODE_BEFORE_VIDEO = 1;
		public const int SPINNER_MODE_NO_SPINNER = 2;
		private int bonusValue, minBonusValue, rewardValue, spinnerMode = SPINNER_MODE_BEFORE_VIDEO;

		public DailyRewardOffer() : base(Reward.TYPE_DAILY)
		{
		}

		internal override Reward Collect(System.Random random)
		{
			int bonus = spinnerMode == SPINNER_MODE_NO_SPINNER ? bonusValue
				: Between(random, minBonusValue, bonusValue);
			return new DailyReward(this, rewardValue + bonus);
		}

		public int getBonusValue() { return bonusValue; }
		public void setBonusValue(int value) { bonusValue = value; }
		public int getMinBonusValue() { return minBonusValue; }
		public void setMinBonusValue(int value) { minBonusValue = value; }
		public int getRewardValue() { return rewardValue; }
		public void setRewardValue(int value) { rewardValue = value; }
		public int getSpinnerMode() { return spinnerMode; }
		public void setSpinnerMode(int mode) { spinnerMode = mode; }
	}

	public class OptInRewardOffer : RewardOffer
	{
		private int minRewardValue, maxRewardValue;

		public OptInRewardOffer() : base(Reward.TYPE_OPTIN)
		{
		}

		internal override Reward Collect(System.Random random)
		{
			return new OptInReward(this, Between(random, minRewardValue, maxRewardValue));
		}

		public int getMinRewardValue() { return minRewardValue; }
		public void setMinRewardValue(int value) { minRewardValue = value; }
		public int getMaxRewardValue() { return maxRewardValue; }
		public void setMaxRewardValue(int value) { maxRewardValue = value; }
	}

	public class ResourceRewardOffer : RewardOffer
	{
		private int bonusValue, item1RewardValue, item2RewardValue;

		public ResourceRewardOffer() : base(Reward.TYPE_RESOURCE)
		{
		}

		// The player picks the first or the second item and may watch the video for the bonus.
		internal override Reward Collect(System.Random random)
		{
			int value = random.Next(2) == 0 ? item1RewardValue : item2RewardValue;
			bool watchedVideo = random.Next(2) == 0;
			return new ResourceReward(this, value, watchedVideo ? value + bonusValue : value, watchedVideo);
		}

		public int getBonusValue() { return bonusValue; }
		public void setBonusValue(int value) { bonusValue = value; }
		public int getItem1RewardValue() { return item1RewardValue; }
		public int getItem2RewardValue() { return item2RewardValue; }

		public void setRewardValues(int item1, int item2)
		{
			item1RewardValue = item1;
			item2RewardValue = item2;
		}
	}

	public class TimeReductionRewardOffer : RewardOffer
	{
		public TimeReductionRewardOffer() : base(Reward.TYPE_TIME_REDUCTION)
		{
		}

		internal override Reward Collect(System.Random random)
		{
			return new TimeReductionReward(this);
		}
	}

	public class TurnReminderRewardOffer : RewardOffer
	{
		public TurnReminderRewardOffer() : base(Reward.TYPE_TURN_REMINDER)
		{
		}

		internal override Reward Collect(System.Random random)
		{
			return new TurnReminderReward(this, random.Next(2) == 0);
		}
	}
}

namespace com.talvitec.gamecard.reward
{
	public class DailyReward : Reward
	{
		private readonly int totalRewardValue;

		internal DailyReward(RewardOffer offer, int totalRewardValue) : base(offer)
		{
			this.totalRewardValue = totalRewardValue;
		}

		public int getTotalRewardValue() { return totalRewardValue; }
	}

	public class OptInReward : Reward
	{
		private readonly int rewardValue;

		internal OptInReward(RewardOffer offer, int rewardValue) : base(offer)
		{
			this.rewardValue = rewardValue;
		}

		public int getRewardValue() { return rewardValue; }
	}

	public class ResourceReward : Reward
	{
		private readonly int rewardValue, totalRewardValue;
		private readonly bool watchedVideo;

		internal ResourceReward(RewardOffer offer, int rewardValue, int totalRewardValue, bool watchedVideo) : base(offer)
		{
			this.rewardValue = rewardValue;
			this.totalRewardValue = totalRewardValue;
			this.watchedVideo = watchedVideo;
		}

		public int getRewardValue() { return rewardValue; }
		public int getTotalRewardValue() { return totalRewardValue; }
		public bool isWatchedVideo() { return watchedVideo; }
	}

	public class TimeReductionReward : Reward
	{
		internal TimeReductionReward(RewardOffer offer) : base(offer)
		{
		}
	}

	public class TurnReminderReward : Reward
	{
		private readonly bool watchedVideo;

		internal TurnReminderReward(RewardOffer offer, bool watchedVideo) : base(offer)
		{
			this.watchedVideo = watchedVideo;
		}

		public bool isWatchedVideo() { return watchedVideo; }
	}
}
