/*
 * Offers a rewarded video through Appodeal. Init wires the popup's escape and watch buttons to
 * flags, starts the SDK for rewarded video only and registers this object for its callbacks.
 * TryAds runs AdSequence on the singleton: the popup appears only if a video is loaded, then the
 * coroutine polls until a button is pressed; after a watch press it plays the ad, waits for the
 * close callback and calls the reward only if the finish callback fired. Button handlers, SDK
 * callbacks and the coroutine communicate only through the shared flags. GetRewards separately
 * hands daily game card coins to the reward view.
 */
using System.Collections;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

public class HBAdManager : MonoSingleton<HBAdManager>, IRewardedVideoAdListener
{
    private bool HasPressedEsc;
    private bool HasPressedWatch;
    private bool VideoClosed;
    private bool GiveReward;
    private static string appKey = "YOUR_APPODEAL_APP_KEY";

    public void Init()
    {
        EventDelegate onEscape = new EventDelegate(() =>
        {
            OnEscape();
        });
        OfferAdView.Inst.EscapeButton.onClick.Add(onEscape);

        EventDelegate onWatch = new EventDelegate(() =>
        {
            OnOfferAd();
        });
        OfferAdView.Inst.WatchButton.onClick.Add(onWatch);

        // Initialize Appodeal
        Appodeal.disableNetwork("cheetah");
        Appodeal.disableNetwork("yandex");
        Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO);

        // Registered after initialize so this instance's onRewardedVideo methods set VideoClosed
        // and GiveReward.
        Appodeal.setRewardedVideoCallbacks(this);
    }

    public void OnEscape()
    {
        HasPressedEsc = true;
    }

    public void OnOfferAd()
    {
        HasPressedWatch = true;
    }

    /// <summary>
    /// Returns the coroutine so callers can yield on the whole offer; reward is called at most once
    /// and not at all if the player escapes.
    /// </summary>
    public static Coroutine TryAds(System.Action reward)
    {
        Debug.Log("Attempting to show an ad.");
        return Singleton.StartCoroutine(AdSequence(reward));
    }

    private static IEnumerator AdSequence(System.Action reward)
    {
        // When no video is loaded the sequence ends at once without showing the popup or calling
        // reward.
        bool VideoReady = Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);

        Debug.LogFormat("RewardZone Video Ready: {0}", VideoReady);

        if (VideoReady)
        {
            OfferAdView.Inst.ShowPopup();

            // Wait for response
            while (!Singleton.HasPressedEsc && !Singleton.HasPressedWatch)
            {
                yield return new WaitForSeconds(0.05f);
            }

            if (Singleton.HasPressedWatch)
            {
                // Cleared before showing the ad: the close callback ends the do-while below, and the
                // reward runs only if the finish callback came first.
                Singleton.VideoClosed = false;
                Singleton.GiveReward = false;

                OfferAdView.Inst.WatchButton.gameObject.SetActive(false);

                Debug.Log("Done Waiting For Response.");

                Appodeal.show(Appodeal.REWARDED_VIDEO);

                do
                {
                    yield return null;
                } while (!Singleton.VideoClosed);

                if (Singleton.GiveReward)
                {
                    reward.Invoke();
                }

                // Leaves the popup up for two seconds after the ad before hiding it.
                yield return new WaitForSeconds(2f);
            }

            // Both flags are reset so the next TryAds waits for a fresh button press instead of
            // reusing this one.
            Singleton.HasPressedEsc = false;
            Singleton.HasPressedWatch = false;

            OfferAdView.Inst.HidePopup();
        }

        yield return null;
    }

    public void GetRewards()
    {
        Debug.Log("GameCard: Checking for Game Card Rewards");

        GameCardsController gameCardController = FindObjectOfType<GameCardsController>();

        if (gameCardController.HasInit)
        {
            // The collected reward value is used directly as the coin amount; 0 shows no reward view.
            int reward = gameCardController.CollectDailyRewards();

            Debug.LogFormat("GameCard: Reward Amount: {0}", reward);
            if (reward > 0)
            {
                PlayerRewardView.CoinsToGive = reward;
                PlayerRewardView.DisplayCoinReward = true;
            }

        }
        else
            Debug.Log("GameCard: Not Init");
    }

    #region AppodealCallbacks
    public void onRewardedVideoLoaded()
    {
        Debug.Log("Rewarded Video loaded");
    }

    public void onRewardedVideoFailedToLoad()
    {
        Debug.Log("Rewarded Video failed");
    }

    public void onRewardedVideoShown()
    {
        Debug.Log("Rewarded Video opened");
    }

    /// <summary>
    /// Ends the wait loop in AdSequence whether or not the video finished.
    /// </summary>
    public void onRewardedVideoClosed()
    {
        VideoClosed = true;
    }

    /// <summary>
    /// The amount and name passed by the SDK are ignored; only the fact of finishing unlocks the
    /// reward.
    /// </summary>
    public void onRewardedVideoFinished(int amount, string name)
    {
        GiveReward = true;
    }
    #endregion
}
