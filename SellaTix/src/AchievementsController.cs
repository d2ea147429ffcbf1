/*
 * Copies achievement counters between the persistent PlayerData singleton and the Achievements
 * view model. It also runs the view model's play-time routine as a coroutine on the active scene
 * manager. LoadData pulls every counter into the view model, and SaveData writes them all back;
 * each then calls its base method. StartPlayTimer and StopPlayTimer share the stored enumerator,
 * so a stop halts only the routine that the most recent start created.
 */
using System.Collections;

// Controller class for the Achievements View Model

public class AchievementsController : AchievementsControllerBase
{
    /// <summary>
    /// Enumerator from the most recent StartPlayTimer. It is null before any start and after
    /// StopPlayTimer, which lets StopPlayTimer return early.
    /// </summary>
    private IEnumerator _PlayTimerLoop;

    public override void InitializeAchievements(AchievementsViewModel achievements)
    {

    }

    public override void LoadData()
    {
        // Model to ViewModel

        Achievements.StagesCleared = PlayerData.Singleton.StagesCleared;
        Achievements.MaxStage = PlayerData.Singleton.MaxStage;
        Achievements.Deaths = PlayerData.Singleton.Deaths;
        Achievements.DamageDealt = PlayerData.Singleton.DamageDealt;
        Achievements.DamageTaken = PlayerData.Singleton.DamageTaken;
        Achievements.HealthRestored = PlayerData.Singleton.HealthRestored;
        Achievements.ItemsAcquired = PlayerData.Singleton.ItemsAcquired;
        Achievements.ItemsUsed = PlayerData.Singleton.ItemsUsed;
        Achievements.GoldAcquired = PlayerData.Singleton.GoldAcquired;
        Achievements.GoldSpent = PlayerData.Singleton.GoldSpent;
        Achievements.GemsAcquired = PlayerData.Singleton.GemsAcquired;
        Achievements.GemsSpent = PlayerData.Singleton.GemsSpent;
        Achievements.TimePlayed = PlayerData.Singleton.TimePlayed;

        base.LoadData();
    }

    public override void SaveData()
    {
        // ViewModel to Model

        PlayerData.Singleton.StagesCleared = Achievements.StagesCleared;
        PlayerData.Singleton.MaxStage = Achievements.MaxStage;
        PlayerData.Singleton.Deaths = Achievements.Deaths;
        PlayerData.Singleton.DamageDealt = Achievements.DamageDealt;
        PlayerData.Singleton.DamageTaken = Achievements.DamageTaken;
        PlayerData.Singleton.HealthRestored = Achievements.HealthRestored;
        PlayerData.Singleton.ItemsAcquired = Achievements.ItemsAcquired;
        PlayerData.Singleton.ItemsUsed = Achievements.ItemsUsed;
        PlayerData.Singleton.GoldAcquired = Achievements.GoldAcquired;
        PlayerData.Singleton.GoldSpent = Achievements.GoldSpent;
        PlayerData.Singleton.GemsAcquired = Achievements.GemsAcquired;
        PlayerData.Singleton.GemsSpent = Achievements.GemsSpent;
        PlayerData.Singleton.TimePlayed = Achievements.TimePlayed;

        base.SaveData();
    }

    public void StartPlayTimer()
    {
        // The coroutine runs on the active scene manager, not on this controller.
        _PlayTimerLoop = Achievements.PlayTimer();
        GameManager.ActiveSceneManager.StartCoroutine(_PlayTimerLoop);
    }

    public void StopPlayTimer()
    {
        // Returns without stopping anything when no timer was started, e.g. when a non-Play game
        // state arrives before play ever began.
        if (null == _PlayTimerLoop) return;
        GameManager.ActiveSceneManager.StopCoroutine(_PlayTimerLoop);
        // Cleared so that a repeated stop does nothing.
        _PlayTimerLoop = null;
    }
}
