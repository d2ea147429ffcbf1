/*
 * Shows a one-off reward popup and pays it out when claimed. FixedUpdate polls static flags each
 * physics step. A coin reward (amount in CoinsToGive) takes precedence and waits until both
 * tutorials are done and the game is past loading and the main menu. An item reward also needs the
 * reward flag read from PlayFabManager at Start. Either path fills the window, then a one-second
 * coroutine opens it and signals FixedUpdate to start a 30-second auto-hide timer. Claiming pays
 * once, clears the reward flag, cancels the auto-hide and closes the window two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayerRewardView : PlayerViewBase
{
    /// <summary>
    /// Raised from outside and reset by FixedUpdate once an item reward is shown; ignored while
    /// DisplayCoinReward is set.
    /// </summary>
    public static bool DisplayReward;
    /// <summary>
    /// Stays set across steps until tutorials are done and the game state allows the window, then
    /// is reset.
    /// </summary>
    public static bool DisplayCoinReward;
    /// <summary>
    /// Cash added and GoldAcquired increased on claim when the GameCards coin reward opened the
    /// window.
    /// </summary>
    public static int CoinsToGive;
    public GameObject RewardWindow;
    public UISprite RewardIcon;
    public UILabel RewardCountLabel;
    public GameObject PauseButtonGO;
    public UISprite ButtonSprite;
    public UILabel ButtonLabel;

    /// <summary>
    /// Assigned only in Start, so a reward granted later is not seen by FixedUpdate.
    /// </summary>
    bool mHasReward;
    /// <summary>
    /// Null means the claim pays CoinsToGive in cash instead of an item.
    /// </summary>
    ItemViewBase mItemToGive;
    int mItemCountToGive = 1;
    /// <summary>
    /// One-shot handoff: set when the window opens, consumed by the next FixedUpdate to start the
    /// auto-hide timer.
    /// </summary>
    bool mHideRewardWindow;
    /// <summary>
    /// Reset each time the window opens so the new reward can be claimed.
    /// </summary>
    bool mClaimed;

    public virtual BaseGameViewModel BaseGame { get { return GameManager.Container.Resolve<BaseGameViewModel>(); } }

    public override void Bind()
    {
        base.Bind();
    }

    public override void Start()
    {
        base.Start();
        mHasReward = PlayFabManager.HasReward();
    }

    void FixedUpdate()
    {
        if (DisplayCoinReward)
        {
            if (HasCompletedTutorials() && BaseGame.GameState != GameStates.Load && BaseGame.GameState != GameStates.MainMenu)
            {
                ConfigureGameCardsRewardDisplay(CoinsToGive);
                StartCoroutine("DisplayRewardIfHas");
                DisplayCoinReward = false;
            }
        }
        else if (DisplayReward && mHasReward && HasCompletedTutorials())
        {
            ConfigureRewardDisplay();
            StartCoroutine("DisplayRewardIfHas");
            DisplayReward = false;
        }

        if (mHideRewardWindow)
        {
            mHideRewardWindow = false;
            StartCoroutine("HideRewardAfterSec");
        }
    }

    IEnumerator DisplayRewardIfHas()
    {
        yield return new WaitForSeconds(1);
        RewardWindow.SetActive(true);
        mClaimed = false;
        mHideRewardWindow = true;
    }

    IEnumerator HideRewardAfterSec()
    {
        yield return new WaitForSeconds(30);
        RewardWindow.SetActive(false);
        PauseButtonGO.SetActive(true);
        // A reward left unclaimed is dropped when the window times out.
        PlayFabManager.SetHasReward(false);
    }

    public void OnClaimClicked()
    {
        // One claim per window: a second tap before the window closes gives nothing more.
        if (mClaimed)
        {
            return;
        }
        mClaimed = true;
        ButtonSprite.enabled = false;
        ButtonLabel.text = "Claimed";
        RewardPlayer();
        PlayFabManager.SetHasReward(false);
        // Cancels the pending 30-second auto-hide so it cannot fire while the claimed window is
        // closing.
        StopAllCoroutines();
        StartCoroutine(MakeWindowDisappearAfterClaim());
    }

    public IEnumerator MakeWindowDisappearAfterClaim()
    {
        yield return new WaitForSeconds(2f);
        RewardWindow.SetActive(false);
        StopAllCoroutines();
        PauseButtonGO.SetActive(true);
    }

    void RewardPlayer()
    {
        GameSceneManager scene = GameManager.ActiveSceneManager as GameSceneManager;
        // An item reward spawns each copy at (-100,-100,-100) and has the local player pick it up
        // at once; a count of 5 means five spawns and five pickups.
        if (mItemToGive != null)
        {
            // Hands over the shown count of the shown item, one pickup each, as a store purchase does.
            for (int i = 0; i < mItemCountToGive; i++)
                SpawnManager.SpawnItem(mItemToGive, Vector3.one * -100f).ExecutePickUp(BaseGame.LocalPlayer);
        }
        else
        {
            BaseGame.Cash += CoinsToGive;
            scene.AchievementsController.Achievements.GoldAcquired += CoinsToGive;
        }
        // Persists the new cash or inventory right after payout.
        ExecuteCommand(BaseGame.SaveData);
    }

    private void ConfigureGameCardsRewardDisplay(int count)
    {
        mItemToGive = null;
        // Only the label uses this count; the coin payout reads CoinsToGive directly.
        mItemCountToGive = count;

        RewardCountLabel.text = string.Format("x{0}", mItemCountToGive);

        PauseButtonGO.SetActive(false);
    }

    void ConfigureRewardDisplay()
    {
        mItemToGive = RandomItem();
        // The integer overload excludes the upper bound, so the count is 3 to 9.
        mItemCountToGive = UnityEngine.Random.Range(3, 10);
        
        RewardIcon.spriteName = mItemToGive.Item.UISpriteName;
        // Forces the widget to take the new sprite before the window opens.
        RewardIcon.MarkAsChanged();
        RewardIcon.Update();
        RewardCountLabel.text = string.Format("x{0}", mItemCountToGive);
    }

    protected ItemViewBase CoinRewardItem()
    {
        IEnumerable<ItemViewBase> baseRange = SingleResource<ResourceMap>.Singleton.ItemsCoin;
        // Lowercasing makes the "coin" match case-insensitive; null is returned when nothing
        // matches.
        var filteredItems = baseRange.Where(x => x._Name.ToLower().Contains("coin"));
        if (filteredItems.Count() > 0)
        {
            return filteredItems.RandomElement();
        }
        return null;
    }

    protected ItemViewBase RandomItem()
    {
        int maxRank = (int)Ranks.Legendary;
        int startRank = SingleResource<GameGlobals>.Singleton.RandomRank(maxRank);
        // Tries up to maxRank+1 ranks, stepping down from startRank and, once below zero,
        // mirroring above it: with startRank 2 the order is 2, 1, 0, 3, 4 and so on.
        for (int i = 0; i <= maxRank; i++)
        {
            int rank = startRank - i;
            if (rank < 0)
            {
                rank = startRank - rank;
            }
            IEnumerable<ItemViewBase> baseRange = SingleResource<ResourceMap>.Singleton.ItemsPotion;
            baseRange = baseRange.Concat(SingleResource<ResourceMap>.Singleton.ItemsCastable);
            IEnumerable<ItemViewBase> filteredItems = baseRange.Where(x => (int)x._Rank == rank);
            if (filteredItems.Count() > 0)
            {
                return filteredItems.RandomElement();
            }
        }
        // Null when no potion or castable has any of the ranks tried.
        return null;
    }

    private bool HasCompletedTutorials()
    {
        GameSceneManager scene = GameManager.ActiveSceneManager as GameSceneManager;
        // Both the current game model and the saved PlayerData must record both tutorials.
        if (scene.BaseGameController.BaseGame.DidItemTutorial && scene.BaseGameController.BaseGame.DidMeleeTutorial)
        {
            return PlayerData.Singleton.DidItemTutorial && PlayerData.Singleton.DidMeleeTutorial;
        }

        return false;
    }
}
