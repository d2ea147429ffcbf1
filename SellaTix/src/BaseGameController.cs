/*
 * Drives the top-level game flow: it reacts to game state, XP and level changes on the BaseGame
 * view model, starts the startup or reset sequence, and handles game over. It also moves
 * persistent fields between PlayerData and the view model. Entering Play starts the achievements
 * play timer, and every other state stops it. Total XP determines the level, and the level sets
 * the XP bounds and the local player's level. SaveData folds session progress into the
 * achievements, runs the local player's and achievements' own saves, then writes PlayerData to
 * storage. BeginGame runs BeginSequence on a first start and ResetSequence once the game has
 * already started.
 */
using System;
using System.Collections;

// Controller class for the Base Game View Model

public class BaseGameController : BaseGameControllerBase
{
    /// <summary>
    /// Injected; supplies the play timer and the achievement counters.
    /// </summary>
    [Inject]
    public AchievementsController AchievementsController { get; set; }

    public override void InitializeBaseGame(BaseGameViewModel baseGame)
    {
        // These subscriptions chain: a TotalXP change sets Level in OnTotalXP, and the Level
        // subscription then runs OnLevelChanged.
        SubscribeToProperty<GameStates>(baseGame._GameStateProperty, OnGameState);
        SubscribeToProperty<int>(baseGame._TotalXPProperty, OnTotalXP);
        SubscribeToProperty<int>(baseGame._LevelProperty, OnLevelChanged);
    }

    protected void OnGameState(GameStates gState)
    {
        // Only Play runs the timer; Startup, Load, Shutdown and any other state stop it, so time
        // accrues only during play.
        switch (gState)
        {
            case GameStates.Play:
                AchievementsController.StartPlayTimer();
                break;
            default:
                AchievementsController.StopPlayTimer();
                break;
        }
    }

    protected void OnTotalXP(int xp)
    {
        // The level is derived from total XP by GameGlobals.CalcLevel, and the level subscription
        // reacts to the new value.
        BaseGame.Level = SingleResource<GameGlobals>.Singleton.CalcLevel(xp);
    }

    protected void OnLevelChanged(int level)
    {
        // PrevXP and NextXP bracket the current level, e.g. level 3 gives CalcExp(3) as the floor
        // and CalcExp(4) as the next threshold.
        BaseGame.PrevXP = SingleResource<GameGlobals>.Singleton.CalcExp(level);
        BaseGame.NextXP = SingleResource<GameGlobals>.Singleton.CalcExp(level + 1);

        // LocalPlayer can be null outside play, so the level is copied only to a player that
        // exists.
        if (null != BaseGame.LocalPlayer)
        {
            BaseGame.LocalPlayer.Level = level;
        }
    }

    /// <summary>
    /// Subscribed in InitLocalPlayer; a local player entering Dead runs the GameOver command.
    /// </summary>
    protected void OnLocalPlayerState(States pState)
    {
        if (pState == States.Dead)
        {
            ExecuteCommand(BaseGame.GameOver, null);
        }
    }

    public override void BeginGame()
    {
        // Startup is set first, and OnGameState stops the play timer in response.
        BaseGame.GameState = GameStates.Startup;
        // GameStarted chooses between a first start and a restart; this method does not set the
        // flag.
        if (!BaseGame.GameStarted)
        {
            StartCoroutine(BeginSequence());
        }
        else
        {
            StartCoroutine(ResetSequence());
        }

        base.BeginGame();
    }

    public override void GameOver()
    {
        // Clears stage progress so the next run starts at stage 0 and outside a boss stage.
        BaseGame.BossStage = false;
        BaseGame.LastStage = 0;

        // A death is counted only while achievements are not suspended.
        if (!AchievementsController.Achievements.Suspended)
        {
            AchievementsController.Achievements.Deaths++;
        }

        // The save runs before DataLoaded is cleared and the state moves to Shutdown, so it sees
        // the local player as it was at death.
        ExecuteCommand(BaseGame.SaveData, null);

        BaseGame.LocalPlayer.DataLoaded = false;
        BaseGame.GameState = GameStates.Shutdown;

        base.GameOver();
    }

    public override void LoadData()
    {
        // Model to ViewModel
        BaseGame.AudioMute = PlayerData.Singleton.AudioMute;
        BaseGame.DidMeleeTutorial = PlayerData.Singleton.DidMeleeTutorial;
        BaseGame.DidItemTutorial = PlayerData.Singleton.DidItemTutorial;
        BaseGame.DidUpgradeTutorial = PlayerData.Singleton.DidUpgradeTutorial;
        BaseGame.TotalXP = PlayerData.Singleton.TotalXP;
        BaseGame.Cash = PlayerData.Singleton.Cash;
        BaseGame.Gems = PlayerData.Singleton.Gems;
        BaseGame.LastStage = PlayerData.Singleton.LastStage;
        BaseGame.EnemiesDefeated = PlayerData.Singleton.EnemiesDefeated;
        BaseGame.BossesDefeated = PlayerData.Singleton.BossesDefeated;
        BaseGame.PropsSmashed = PlayerData.Singleton.PropsSmashed;
        BaseGame.GiftizCompleted = PlayerData.Singleton.GiftizCompleted;

        // Called directly so that Level, and through it PrevXP and NextXP, follow the XP just
        // loaded.
        OnTotalXP(BaseGame.TotalXP);

        base.LoadData();
    }

    public override void SaveData()
    {
        // ViewModel to Model
        PlayerData.Singleton.AudioMute = BaseGame.AudioMute;
        PlayerData.Singleton.DidMeleeTutorial = BaseGame.DidMeleeTutorial;
        PlayerData.Singleton.DidItemTutorial = BaseGame.DidItemTutorial;
        PlayerData.Singleton.DidUpgradeTutorial = BaseGame.DidUpgradeTutorial;
        PlayerData.Singleton.TotalXP = BaseGame.TotalXP;
        PlayerData.Singleton.Cash = BaseGame.Cash;
        PlayerData.Singleton.Gems = BaseGame.Gems;
        PlayerData.Singleton.LastStage = BaseGame.LastStage;
        // The session's stages are added to the running total, and StagesThisSession is reset to 0
        // near the end of this method, so each stage is added only once.
        AchievementsController.Achievements.StagesCleared += BaseGame.StagesThisSession;
        // MaxStage keeps the highest stage reached, counted as RoomsCleared + 1. For example,
        // MaxStage 5 with RoomsCleared 7 gives 8, while RoomsCleared 2 leaves MaxStage at 5.
        AchievementsController.Achievements.MaxStage = Math.Max(
            AchievementsController.Achievements.MaxStage, BaseGame.RoomsCleared + 1
        );
        PlayerData.Singleton.EnemiesDefeated = BaseGame.EnemiesDefeated;
        PlayerData.Singleton.BossesDefeated = BaseGame.BossesDefeated;
        PlayerData.Singleton.PropsSmashed = BaseGame.PropsSmashed;
        PlayerData.Singleton.GiftizCompleted = BaseGame.GiftizCompleted;

        // save inventory data during play only
        if (null != BaseGame.LocalPlayer) ExecuteCommand(BaseGame.LocalPlayer.SaveData, null);

        // Runs after the two achievement fields above are updated, so their new values reach
        // PlayerData, and before PlayerData.Save writes everything out.
        ExecuteCommand(AchievementsController.Achievements.SaveData, null);
        PlayerData.Save();

        BaseGame.StagesThisSession = 0;

        base.SaveData();
    }

    protected IEnumerator ResetSequence()
    {
        // Waits one second before reloading on a restart.
        yield return new UnityEngine.WaitForSeconds(1f);

        // loads data for tab screens
        ExecuteCommand(BaseGame.LoadData, null);
        ExecuteCommand(AchievementsController.Achievements.LoadData, null);

        // Each yield places the data reload, the theme change with the move to Load, and the
        // player reload in separate frames.
        yield return null;

        BaseGame.RandomTheme();
        BaseGame.GameState = GameStates.Load;

        yield return null;

        // Unlike BeginSequence, this does not subscribe to the player's state again; it only
        // reloads the player's data.
        if (null != BaseGame.LocalPlayer) ExecuteCommand(BaseGame.LocalPlayer.LoadData, null);
    }

    protected IEnumerator BeginSequence()
    {
        BaseGame.RandomTheme();
        BaseGame.GameState = GameStates.Load;

        yield return null;

        // Runs one frame after the state becomes Load.
        InitLocalPlayer();
    }

    protected void InitLocalPlayer()
    {
        // Without a local player, neither the death subscription nor the data load happens.
        if (null == BaseGame.LocalPlayer) return;
        SubscribeToProperty<States>(BaseGame.LocalPlayer._StateProperty, OnLocalPlayerState);
        ExecuteCommand(BaseGame.LocalPlayer.LoadData, null);
    }
}
