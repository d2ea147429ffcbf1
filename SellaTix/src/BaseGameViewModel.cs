/*
 * Holds the game-wide state of a dungeon run as observable properties and collections, with
 * command slots that are filled from outside. Paused is a view over GameState that moves only
 * between Play and Pause, and it also toggles the input lock unless PauseLock is set. RandomTheme
 * and RandomBoss each walk a shuffled array that is kept in fields between calls, reshuffle when
 * it runs out, and skip a repeat of the previous pick. RewardGems hands a spawned gem pickup to
 * LocalPlayer, adds the amount to PlayerData, then saves.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public class BaseGameViewModel : ViewModel
{
  private ICommand _BeginGame;
  private ICommand _NextLevel;
  private ICommand _GameOver;
  private ICommand _LoadData;
  private ICommand _SaveData;

  public readonly P<GameStates> _GameStateProperty = new P<GameStates>();
  public readonly P<string> _CurrentThemeProperty = new P<string>();
  public readonly P<int> _RoomsClearedProperty = new P<int>();
  public readonly P<int> _EnemiesLeftProperty = new P<int>();
  public readonly P<int> _TotalXPProperty = new P<int>();
  public readonly P<int> _LevelProperty = new P<int>();
  public readonly P<int> _CashProperty = new P<int>();
  public readonly P<int> _GemsProperty = new P<int>();
  public readonly P<int> _PrevXPProperty = new P<int>();
  public readonly P<int> _NextXPProperty = new P<int>();
  public readonly P<int> _ScoreProperty = new P<int>();
  public readonly P<bool> _BossStageProperty = new P<bool>();
  public readonly P<bool> _AudioMuteProperty = new P<bool>();
  public readonly ModelCollection<PlayerViewModel> _PlayersProperty = new ModelCollection<PlayerViewModel>();
  public readonly ModelCollection<EnemyViewModel> _EnemiesProperty = new ModelCollection<EnemyViewModel>();
  public readonly ModelCollection<EnvironmentViewModel> _RoomsProperty = new ModelCollection<EnvironmentViewModel>();

  public virtual GameStates GameState
  {
    get { return _GameStateProperty.Value; }
    set { _GameStateProperty.Value = value; }
  }

  public virtual string CurrentTheme
  {
    get { return _CurrentThemeProperty.Value; }
    set { _CurrentThemeProperty.Value = value; }
  }

  public virtual int RoomsCleared
  {
    get { return _RoomsClearedProperty.Value; }
    set { _RoomsClearedProperty.Value = value; }
  }

  public virtual int EnemiesLeft
  {
    get { return _EnemiesLeftProperty.Value; }
    set { _EnemiesLeftProperty.Value = value; }
  }
  public virtual int TotalXP
  {
    get { return _TotalXPProperty.Value; }
    set { _TotalXPProperty.Value = value; }
  }
  public virtual int Level
  {
    get { return _LevelProperty.Value; }
    set { _LevelProperty.Value = value; }
  }



  public virtual int Cash
  {
    get { return _CashProperty.Value; }
    set { _CashProperty.Value = value; }
  }

  public virtual int Gems
  {
    get { return _GemsProperty.Value; }
    set { _GemsProperty.Value = value; }
  }

  public virtual int PrevXP
  {
    get { return _PrevXPProperty.Value; }
    set { _PrevXPProperty.Value = value; }
  }

  public virtual int NextXP
  {
    get { return _NextXPProperty.Value; }
    set { _NextXPProperty.Value = value; }
  }

  public virtual int Score
  {
    get { return _ScoreProperty.Value; }
    set { _ScoreProperty.Value = value; }
  }

  public virtual bool BossStage
  {
    get { return _BossStageProperty.Value; }
    set { _BossStageProperty.Value = value; }
  }

  public virtual bool AudioMute
  {
    get { return _AudioMuteProperty.Value; }
    set { _AudioMuteProperty.Value = value; }
  }

  public virtual ICollection<PlayerViewModel> Players
  {
    get { return _PlayersProperty; }
    // Assigning copies the sequence with ToList into the collection's Value, so later changes to
    // the source are not seen; a null value throws from ToList. Enemies and Rooms behave the same
    // way.
    set { _PlayersProperty.Value = value.ToList(); }
  }

  public virtual ICollection<EnemyViewModel> Enemies
  {
    get { return _EnemiesProperty; }
    set { _EnemiesProperty.Value = value.ToList(); }
  }

  public virtual ICollection<EnvironmentViewModel> Rooms
  {
    get { return _RoomsProperty; }
    set { _RoomsProperty.Value = value.ToList(); }
  }
  public virtual ICommand BeginGame
  {
    get { return _BeginGame; }
    set { _BeginGame = value; }
  }
  public virtual ICommand NextLevel
  {
    get { return _NextLevel; }
    set { _NextLevel = value; }
  }
  public virtual ICommand GameOver
  {
    get { return _GameOver; }
    set { _GameOver = value; }
  }
  public virtual ICommand LoadData
  {
    get { return _LoadData; }
    set { _LoadData = value; }
  }
  public virtual ICommand SaveData
  {
    get { return _SaveData; }
    set { _SaveData = value; }
  }

  /// <summary>
  /// Reads true only in the Pause state. Setting true pauses only from Play, and setting false
  /// resumes only from Pause; any other state is left as it is, though TempLock is still called
  /// with the value. While PauseLock is true, neither the state nor the input lock changes.
  /// </summary>
  public bool Paused
  {
    get { return GameState == GameStates.Pause; }
    set
    {
      if (!PauseLock)
      {
        InputManager.Singleton.TempLock(value);

        if (value && GameState == GameStates.Play)
          GameState = GameStates.Pause;
        if (!value && GameState == GameStates.Pause)
          GameState = GameStates.Play;
      }
    }
  }

  public PlayerViewModel LocalPlayer;
  public bool GameStarted;
  public bool GameReady;
  public bool KilledBoss;

  /// <summary>
  /// These index and array pairs persist between calls, so each entry of a shuffle is visited at
  /// most once before the array is reshuffled.
  /// </summary>
  protected int _ThemeIndex;
  protected string[] _ThemeShuffle;
  protected int _BossIndex;
  protected EnemyViewBase[] _BossShuffle;

  public bool DidMeleeTutorial;
  public bool DidItemTutorial;
  public bool DidUpgradeTutorial;

  public int LastStage;
  public int StagesThisSession;
  public int EnemiesDefeated;
  public int BossesDefeated;
  public int PropsSmashed;
  public bool GiftizCompleted;

  protected EnemyViewBase _LastBoss;


  public int TotalEnemies = 1;

  public bool PauseLock;

  /// <summary>
  /// Advances to the next shuffled theme key; once the last index is reached, it reloads the keys
  /// through Shuffle and restarts at 0. A pick equal to CurrentTheme is skipped by recursing, which
  /// advances again or reshuffles. Example: shuffle [A, B, C] at index 2 with CurrentTheme C
  /// reshuffles to [C, A, B]; C is rejected and the recursive call picks A.
  /// </summary>
  public void RandomTheme()
  {
    if (_ThemeShuffle != null && _ThemeIndex < _ThemeShuffle.Length - 1)
      ++_ThemeIndex;
    else
    {
      _ThemeShuffle = SingleResource<ResourceMap>.Singleton.EnvironmentsByTheme.Keys.ToArray().Shuffle();
      _ThemeIndex = 0;
    }

    // Making sure we don't get the same environment two stages in a row.
    if (_ThemeShuffle[_ThemeIndex] == CurrentTheme)
      RandomTheme();

    // After a recursive call the index already points at the theme that call chose, so this line
    // reassigns the same value.
    CurrentTheme = _ThemeShuffle[_ThemeIndex];
  }

  /// <summary>
  /// Uses the same cycling as RandomTheme over the Bosses list, but the repeat check is against
  /// _LastBoss, the previous return value, and compares references. The chosen boss is stored
  /// before returning so the next call can reject it.
  /// </summary>
  public EnemyViewBase RandomBoss()
  {
    if (_BossShuffle != null && _BossIndex < _BossShuffle.Length - 1)
      ++_BossIndex;
    else
    {
      _BossShuffle = SingleResource<ResourceMap>.Singleton.Bosses.Shuffle();
      _BossIndex = 0;
    }

    if (_BossShuffle[_BossIndex] == _LastBoss)
      return RandomBoss();

    _LastBoss = _BossShuffle[_BossIndex];

    return _LastBoss;
  }

  // Spawns the reward object out of sight and has the local player collect it directly.
  public void RewardGems(int amount)
  {
    var gem = SpawnManager.SpawnItem(SingleResource<ResourceMap>.Singleton.Items["Pickup/gem-single"], Vector3.one * -100f) as GemViewBase;

    // The pickup runs only if the spawned item casts to GemViewBase, and its Gem value is set to
    // the amount first.
    if (null != gem)
    {
      gem.Gem.Value = amount;
      gem.ExecutePickUp(LocalPlayer);
    }

    // This credit and save happen whether or not the spawn returned a GemViewBase.
    PlayerData.Singleton.Gems += amount;
    PlayerData.Save();
  }
}
