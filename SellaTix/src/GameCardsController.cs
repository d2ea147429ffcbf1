using TalviTec.GameCardSdk;
using TalviTec.GameCardSdk.Offers;
using TalviTec.GameCardSdk.Rewards;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameCardsSettings : ScriptableObject
{
    [HideInInspector]
    public string bundleIdentifier = string.Empty;
    public string clientID;
    public string apiKey;
    public TimeScale testModeTimeScale;
}

public class GameCardsController : MonoSingleton<GameCardsController>
{

    public GameCardsSettings gameCardsSettings;
    /// <summary>
    /// This is public and set only by Init, so other code can read it or overwrite it.
    /// </summary>
    public bool HasInit = false;

    private void Awake()
    {
        if (gameCardsSettings == null)
        {
            Debug.LogError("Error: Please assign 'Settings' to the GameCardsController script. 'Settings' is located in /Assets/GameCardsSDK/");
        }
    }

    public void Init()
    {
        Debug.Log("GameCard: Init before Initialize");
        Initialize();
        Debug.Log("GameCard: Init after Initialize before LoadGameCardData");
        LoadGameCardData();
        Debug.Log("GameCard: Init after Initialize after LoadGameCardData");
        // HasInit becomes true even when Initialize returned early or logged a missing-settings
        // error, so it marks only that Init ran.
        HasInit = true;
    }

    /// <summary>
    /// Loads the GameCards string, sound and drawable resources
    /// </summary>
    private void LoadGameCardData()
    {
        try
        {
            // Any exception from loading these resources is swallowed, and Init still sets HasInit
            // afterwards.
            GameCardSdk.Instance.Options.StringResources = GameCardEditorUtilities.GetStringResources();
            GameCardSdk.Instance.Options.SoundResources = GameCardEditorUtilities.GetSoundResources();
            GameCardSdk.Instance.Options.DrawableResources = GameCardEditorUtilities.GetGameCardDrawableResources();
        }
        catch { }
    }

    /// <summary>
    ///  Start Framework Initialization...completing error checks with beginning SDK
    /// </summary>
    public void Initialize()
    {
        if (gameCardsSettings == null)
        {
            Debug.LogError("Error: Cannot Initialize because 'Settings' has not been assigned to the GameCardsController script.");
        }
        else
        {
            // Comparison with string.Empty catches only an empty field. A null clientID or apiKey
            // passes this check and initialization goes ahead.
            if (gameCardsSettings.clientID == string.Empty)
            {
                Debug.LogError("Error: 'Client ID' has not been added to the Settings. 'Settings' is located in /Assets/GameCardsSDK/");
                return;
            }

            if (gameCardsSettings.apiKey == string.Empty)
            {
                Debug.LogError("Error: 'API Key' has not been added to the Settings. 'Settings' is located in /Assets/GameCardsSDK/");
                return;
            }

            // Start Framework Initialization
            GameCardSdk.Instance.Initialize();
            // The time scale is set after Initialize. Its effect depends on the SDK reading the
            // option later.
            GameCardSdk.Instance.Options.TestModeTimeScale = gameCardsSettings.testModeTimeScale;
        }

        // This block runs even when gameCardsSettings is null, so the opt-in limits are applied to
        // the SDK options without GameCardSdk.Instance.Initialize having run. The early returns
        // for a missing client ID or API key skip it entirely.
        OptInRewardOffer optInRewardOffer = GameCardSdk.Instance.Options.OptInRewardOffer;
        optInRewardOffer.MinRewardValue = 500;
        optInRewardOffer.MaxRewardValue = 3000;
        Debug.Log("GameCard: Initialize");
        if (!HasCompletedTutorials())
        {
            Debug.Log("GameCard: IF you haven't finished the tutorial then set to OptInStatus.Unsubscribed");
            GameCardSdk.Instance.Options.OptInStatus = OptInStatus.Unsubscribed;
        }

    }

    private bool HasCompletedTutorials()
    {
        // The cast result is dereferenced without a null check, so this throws if the active scene
        // manager is not a GameSceneManager.
        GameSceneManager gsceneM = GameManager.ActiveSceneManager as GameSceneManager;
        Debug.Log("GameCard: GmaeCardsController HasCompletedTutorials: " + gsceneM.BaseGameController.BaseGame.DidItemTutorial + "  " + gsceneM.BaseGameController.BaseGame.DidMeleeTutorial);
        // Both the in-scene game flags and the PlayerData flags must be true for the tutorials to
        // count as completed.
        if (gsceneM.BaseGameController.BaseGame.DidItemTutorial == true && gsceneM.BaseGameController.BaseGame.DidMeleeTutorial == true)

            return PlayerData.Singleton.DidItemTutorial && PlayerData.Singleton.DidMeleeTutorial;

        return false;
    }

    public void ResetOptInStatus()
    {
        GameCardSdk.Instance.Options.OptInStatus = OptInStatus.Subscribed;
    }

    public void customFunction()
    {
        // This gives a spinner range of 1 to 99 with a reward value of 50, the widest range the 0
        // to 99 note permits.
        ShowSpinnerBeforeVideoDaily(1, 99, 50);
    }

    /// <summary>
    /// [GameCards] ShowSpinnerBeforeVideoDaily: This function is used to award bonus coins to a user before they watch a video
    /// Includes 3 functions
    /// Function 1. minSpinnerValue: minimum value the spinner lands on
    /// Function 2. maxSpinnerValue: maximum value the spinner lands on
    /// Function 3. rewardValue: The value added to the Daily Reward. The user watches a video after receiving the bonus.
    /// </summary>
    public void ShowSpinnerBeforeVideoDaily(int minSpinnerValue, int maxSpinnerValue, int rewardValue)
    {
        DailyRewardOffer dailyRewardOffer = GameCardSdk.Instance.GetRewardOffer<DailyRewardOffer>();
        dailyRewardOffer.SpinnerMode = SpinnerMode.BeforeVideo;
        dailyRewardOffer.MinBonusValue = minSpinnerValue;
        // The maximum spinner value goes into BonusValue, and MinBonusValue holds the minimum.
        dailyRewardOffer.BonusValue = maxSpinnerValue; //min 0; max 99
        dailyRewardOffer.RewardValue = rewardValue;

        GameCardSdk.Instance.ScheduleDailyRewardOffer(dailyRewardOffer);
    }


    /// <summary>
    /// [GameCards] ShowSpinnerBeforeVideoDaily: This is the default function used to award bonus coins to a user before they watch a video
    /// </summary>
    public void ShowSpinnerBeforeVideoDaily()
    {
        // Built in gift type 1 Collect based on watching video first.
        DailyRewardOffer dailyRewardOffer = GameCardSdk.Instance.GetRewardOffer<DailyRewardOffer>();
        dailyRewardOffer.SpinnerMode = SpinnerMode.BeforeVideo;
        dailyRewardOffer.MinBonusValue = 5;
        dailyRewardOffer.BonusValue = 30; //min 0; max 99
        dailyRewardOffer.RewardValue = 20;

        GameCardSdk.Instance.ScheduleDailyRewardOffer(dailyRewardOffer);
    }

    /// <summary>
    /// [GameCards] ShowSpinnerAfterVideoDaily: This function is used to award bonus coins to a user after they watch a video.
    /// Includes 3 functions
    /// Function 1. minSpinnerValue: minimum value the spinner lands on
    /// Function 2. maxSpinnerValue: maximum value the spinner lands on
    /// Function 3. rewardValue: The value added to the Daily Reward. The user watches a video after clicking "Collect".
    /// </summary>
    public void ShowSpinnerAfterVideoDaily(int minSpinnerValue, int maxSpinnerValue, int rewardValue)
    {
        // Built in gift type 2 click Collect first then watch video.
        DailyRewardOffer dailyRewardOffer = GameCardSdk.Instance.GetRewardOffer<DailyRewardOffer>();
        dailyRewardOffer.SpinnerMode = SpinnerMode.AfterVideo;
        dailyRewardOffer.MinBonusValue = minSpinnerValue;
        dailyRewardOffer.BonusValue = maxSpinnerValue; //min 0; max 99
        dailyRewardOffer.RewardValue = rewardValue;

        GameCardSdk.Instance.ScheduleDailyRewardOffer(dailyRewardOffer);
    }

    /// <summary>
    /// [GameCards] ShowSpinnerAfterVideoDaily: This is the default function used to award bonus coins to a user after they watch a video.
    /// </summary>
    public void ShowSpinnerAfterVideoDaily()
    {
        // Built in gift type 2 click Collect first then watch video.
        DailyRewardOffer dailyRewardOffer = GameCardSdk.Instance.GetRewardOffer<DailyRewardOffer>();
        dailyRewardOffer.SpinnerMode = SpinnerMode.AfterVideo;
        dailyRewardOffer.MinBonusValue = 5;
        dailyRewardOffer.BonusValue = 30; //min 0; max 99
        dailyRewardOffer.RewardValue = 20;

        GameCardSdk.Instance.ScheduleDailyRewardOffer(dailyRewardOffer);
    }

    /// <summary>
    ///  [GameCards] ShowNoSpinnerDaily: This function is used to award a daily reward without a spinner.
    /// </summary>
    public void ShowNoSpinnerDaily(int dailyBonusValue, int rewardValue)
    {
        //Built in gift no bonus option. Gift type 4
        DailyRewardOffer dailyRewardOffer = GameCardSdk.Instance.GetRewardOffer<DailyRewardOffer>();
        dailyRewardOffer.SpinnerMode = SpinnerMode.NoSpinner;
        // With SpinnerMode.NoSpinner, MinBonusValue is left untouched. The bonus is the fixed
        // dailyBonusValue.
        dailyRewardOffer.BonusValue = dailyBonusValue; //min 0; max 99
        dailyRewardOffer.RewardValue = rewardValue;

        GameCardSdk.Instance.ScheduleDailyRewardOffer(dailyRewardOffer);
    }
    /// <summary>
    ///  [GameCards] ShowNoSpinnerDaily: This is the default function used to award a daily reward without a spinner.
    /// </summary>
    public void ShowNoSpinnerDaily()
    {
        //Built in gift no bonus option. Gift type 4
        DailyRewardOffer dailyRewardOffer = GameCardSdk.Instance.GetRewardOffer<DailyRewardOffer>();
        dailyRewardOffer.SpinnerMode = SpinnerMode.NoSpinner;
        dailyRewardOffer.BonusValue = 30; //min 0; max 99
        dailyRewardOffer.RewardValue = 20;

        GameCardSdk.Instance.ScheduleDailyRewardOffer(dailyRewardOffer);
    }


    //Use this when a user wants to skip through an objective or turn
    public void ScheduleTimeReduction(int minutesUntilDisplay, int minutesUntilExpiration)
    {
        TimeReductionRewardOffer timeReductionRewardOffer = GameCardSdk.Instance.GetRewardOffer<TimeReductionRewardOffer>();
        // Both times are measured from local DateTime.Now. If minutesUntilExpiration is not larger
        // than minutesUntilDisplay, the offer expires before it would display.
        timeReductionRewardOffer.ExpirationTime = DateTime.Now + TimeSpan.FromMinutes(minutesUntilExpiration);
        GameCardSdk.Instance.ScheduleGameEventRewardOffer(timeReductionRewardOffer, DateTime.Now + TimeSpan.FromMinutes(minutesUntilDisplay));
    }

    //Use this when a user wants to skip through an objective or turn
    public void ScheduleTimeReduction()
    {
        TimeReductionRewardOffer timeReductionRewardOffer = GameCardSdk.Instance.GetRewardOffer<TimeReductionRewardOffer>();
        // 4320 minutes is 72 hours, so the offer expires 48 hours after it first displays at the
        // 24 hour mark.
        timeReductionRewardOffer.ExpirationTime = DateTime.Now + TimeSpan.FromMinutes(4320);
        GameCardSdk.Instance.ScheduleGameEventRewardOffer(timeReductionRewardOffer, DateTime.Now + TimeSpan.FromMinutes(1440)); //24 hours
    }

    //Use this when a user wants to skip through an objective or turn.
    public void ScheduleTurnReminder(int minutesUntilDisplay, int minutesUntilExpiration)
    {
        TurnReminderRewardOffer turnReminderRewardOffer = GameCardSdk.Instance.GetRewardOffer<TurnReminderRewardOffer>();
        turnReminderRewardOffer.ExpirationTime = DateTime.Now + TimeSpan.FromMinutes(minutesUntilExpiration);
        GameCardSdk.Instance.ScheduleGameEventRewardOffer(turnReminderRewardOffer, DateTime.Now + TimeSpan.FromMinutes(minutesUntilDisplay));

    }
    //Use this when a user wants to skip through an objective or turn.
    public void ScheduleTurnReminder()
    {
        TurnReminderRewardOffer turnReminderRewardOffer = GameCardSdk.Instance.GetRewardOffer<TurnReminderRewardOffer>();
        // Same window as ScheduleTimeReduction: the reminder shows at 24 hours and expires at 72
        // hours.
        turnReminderRewardOffer.ExpirationTime = DateTime.Now + TimeSpan.FromMinutes(4320);
        GameCardSdk.Instance.ScheduleGameEventRewardOffer(turnReminderRewardOffer, DateTime.Now + TimeSpan.FromMinutes(1440)); //24 hours

    }


    public void ScheduleResourceReward(int rewardItem1, int rewardItem2, int bonusReward, int minutesUntilDisplay)
    {
        ResourceRewardOffer resourceRewardOffer = GameCardSdk.Instance.GetRewardOffer<ResourceRewardOffer>();
        resourceRewardOffer.Item1RewardValue = rewardItem1;
        resourceRewardOffer.Item2RewardValue = rewardItem2;
        resourceRewardOffer.BonusValue = bonusReward;
        // Resource offers get no ExpirationTime here, unlike the time-reduction and reminder
        // offers.
        GameCardSdk.Instance.ScheduleGameEventRewardOffer(resourceRewardOffer, DateTime.Now + TimeSpan.FromMinutes(minutesUntilDisplay));
    }


    public void ScheduleResourceReward()
    {
        ResourceRewardOffer resourceRewardOffer = GameCardSdk.Instance.GetRewardOffer<ResourceRewardOffer>();
        resourceRewardOffer.Item1RewardValue = 100;
        resourceRewardOffer.Item2RewardValue = 200;
        resourceRewardOffer.BonusValue = 50;
        GameCardSdk.Instance.ScheduleGameEventRewardOffer(resourceRewardOffer, DateTime.Now + TimeSpan.FromMinutes(1440)); //24 hours
    }

    public int CollectDailyRewards()
    {
        int rewardValue = 0;
        int totalRewardValue = 0;

        // Each Collect method calls ReceiveRewards itself and filters by type, so all three can
        // run in any order without redeeming each other's rewards.
        IDictionary<string, Reward> receivedRewards = GameCardSdk.Instance.ReceiveRewards();
        foreach (KeyValuePair<string, Reward> pair in receivedRewards)
        {
            // Resetting per entry keeps a reward that is neither Daily nor OptIn from adding the
            // previous entry's value a second time. For example, a Daily worth 40, then a
            // Resource, then an OptIn worth 500 gives 540.
            totalRewardValue = 0;
            if (pair.Value.Type == Reward.RewardType.Daily)
            {
                totalRewardValue = (pair.Value as DailyReward).TotalRewardValue;
                // Only Daily and OptIn entries are redeemed here. Other types stay in the
                // received set for CollectResourceRewards and CollectRescueRewards.
                GameCardSdk.Instance.RedeemReward(pair.Key);
            }
            else if (pair.Value.Type == Reward.RewardType.OptIn)
            {
                totalRewardValue = (pair.Value as OptInReward).RewardValue;
                GameCardSdk.Instance.RedeemReward(pair.Key);
            }
            rewardValue += totalRewardValue;
        }
        return rewardValue;

    }

    public int CollectResourceRewards()
    {
        int totalRewardValue = 0;

        IDictionary<string, Reward> receivedRewards = GameCardSdk.Instance.ReceiveRewards();
        foreach (KeyValuePair<string, Reward> pair in receivedRewards)
        {
            if (pair.Value.Type == Reward.RewardType.Resource)
            {
                ResourceReward resourceReward = pair.Value as ResourceReward;
                // Every Resource reward is redeemed and its TotalRewardValue added to the sum.
                totalRewardValue += resourceReward.TotalRewardValue;
                GameCardSdk.Instance.RedeemReward(pair.Key);
            }

        }
        return totalRewardValue;

    }

    public bool CollectRescueRewards()
    {
        bool rescueUsed = false;
        IDictionary<string, Reward> receivedRewards = GameCardSdk.Instance.ReceiveRewards();

        foreach (KeyValuePair<string, Reward> pair in receivedRewards)
        {
            if (pair.Value.Type == Reward.RewardType.TimeReduction)
            {

                // Any TimeReduction reward counts as a rescue and is redeemed with no further check.
                rescueUsed = true;
                GameCardSdk.Instance.RedeemReward(pair.Key);


            }
            else if (pair.Value.Type == Reward.RewardType.TurnReminder)
            {
                // A TurnReminder counts as a rescue only if its video was watched, but it is redeemed
                // either way, so an unwatched reminder is consumed without effect.
                if ((pair.Value as TurnReminderReward).IsWatchedVideo == true)
                {
                    rescueUsed = true;

                }
                GameCardSdk.Instance.RedeemReward(pair.Key);


            }

        }
        return rescueUsed;
    }
}
