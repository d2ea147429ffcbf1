/*
 * Connects one game-level scene object to its view model. Inspector fields supply starting values
 * and per-property switches, and the methods route changes in both directions. When a model is
 * needed, CreateModel asks the resolved controller for one, and InitializeViewModel copies the
 * inspector values into it. Bind then wires a virtual Changed hook to each model property whose
 * switch is on, and connects the Players, Enemies and Rooms collections to child views. Deriving
 * classes react to changes by overriding the hooks, and send input back through the Execute
 * methods, which forward to the model's commands.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Invert.Core;


[DiagramInfo("DungeonCrawler")]
public abstract class BaseGameViewBase : ViewBase
{
  /// <summary>
  /// Each _Bind flag decides whether Bind subscribes the matching Changed hook; when it is false
  /// the hook is never wired, and this view ignores model changes to that property. The attribute
  /// names the hook the flag depends on.
  /// </summary>
  [UFRequireInstanceMethod("GameStateChanged")]
  [UFToggleGroup("GameState")]
  [HideInInspector]
  public bool _BindGameState ; 

  [UFRequireInstanceMethod("CurrentThemeChanged")]
  [UFToggleGroup("CurrentTheme")]
  [HideInInspector]
  public bool _BindCurrentTheme ; 

  [UFRequireInstanceMethod("RoomsClearedChanged")]
  [UFToggleGroup("RoomsCleared")]
  [HideInInspector]
  public bool _BindRoomsCleared ; 

  [UFRequireInstanceMethod("EnemiesLeftChanged")]
  [UFToggleGroup("EnemiesLeft")]
  [HideInInspector]
  public bool _BindEnemiesLeft ; 

  [UFRequireInstanceMethod("TotalXPChanged")]
  [UFToggleGroup("TotalXP")]
  [HideInInspector]
  public bool _BindTotalXP ; 

  [UFRequireInstanceMethod("LevelChanged")]
  [UFToggleGroup("Level")]
  [HideInInspector]
  public bool _BindLevel ; 

  [UFRequireInstanceMethod("CashChanged")]
  [UFToggleGroup("Cash")]
  [HideInInspector]
  public bool _BindCash ; 

  [UFRequireInstanceMethod("GemsChanged")]
  [UFToggleGroup("Gems")]
  [HideInInspector]
  public bool _BindGems ; 

  [UFRequireInstanceMethod("PrevXPChanged")]
  [UFToggleGroup("PrevXP")]
  [HideInInspector]
  public bool _BindPrevXP ; 

  [UFRequireInstanceMethod("NextXPChanged")]
  [UFToggleGroup("NextXP")]
  [HideInInspector]
  public bool _BindNextXP ; 

  [UFRequireInstanceMethod("ScoreChanged")]
  [UFToggleGroup("Score")]
  [HideInInspector]
  public bool _BindScore ; 

  [UFRequireInstanceMethod("BossStageChanged")]
  [UFToggleGroup("BossStage")]
  [HideInInspector]
  public bool _BindBossStage ; 

  [UFRequireInstanceMethod("AudioMuteChanged")]
  [UFToggleGroup("AudioMute")]
  [HideInInspector]
  public bool _BindAudioMute ; 

  /// <summary>
  /// Collection switches name no required hook, because Bind installs add, remove and create
  /// handlers for them itself rather than a single Changed method.
  /// </summary>
  [UFToggleGroup("Players")]
  [HideInInspector]
  public bool _BindPlayers ; 

  /// <summary>
  /// Holds the player views now bound to the collection; PlayersAdded appends and PlayersRemoved
  /// removes, so the list mirrors what the binding has added and taken away.
  /// </summary>
  [HideInInspector]
  public List<PlayerViewBase> _PlayersList ; 

  /// <summary>
  /// When true, Bind switches the Players collection binding to ViewFirst; when false the binding
  /// keeps its default mode.
  /// </summary>
  [UFGroup("Players")]
  [HideInInspector]
  public bool _PlayersSceneFirst  ; 

  /// <summary>
  /// Optional parent for player views; left null, Bind skips SetParent and the binding's own
  /// parenting applies.
  /// </summary>
  [UFGroup("Players")]
  [HideInInspector]
  public Transform _PlayersContainer ; 

  [UFToggleGroup("Enemies")]
  [HideInInspector]
  public bool _BindEnemies ; 

  [HideInInspector]
  public List<EnemyViewBase> _EnemiesList ; 

  [UFGroup("Enemies")]
  [HideInInspector]
  public bool _EnemiesSceneFirst  ; 

  [UFGroup("Enemies")]
  [HideInInspector]
  public Transform _EnemiesContainer ; 

  [UFToggleGroup("Rooms")]
  [HideInInspector]
  public bool _BindRooms ; 

  [HideInInspector]
  public List<EnvironmentViewBase> _RoomsList ; 

  [UFGroup("Rooms")]
  [HideInInspector]
  public bool _RoomsSceneFirst  ; 

  [UFGroup("Rooms")]
  [HideInInspector]
  public Transform _RoomsContainer ; 

  /// <summary>
  /// Fields in this group are starting values only: InitializeViewModel copies each one into the
  /// model, and nothing here reads them back afterwards.
  /// </summary>
  [UFGroup("View Model Properties")]
  [HideInInspector]
  public GameStates _GameState ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public string _CurrentTheme ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _RoomsCleared ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _EnemiesLeft ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _TotalXP ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _Level ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _Cash ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _Gems ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _PrevXP ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _NextXP ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _Score ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public bool _BossStage ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public bool _AudioMute ; 
  /// <summary>
  /// The type of the view model used by this view.
  /// </summary>
  public override Type ViewModelType
  {
    get
    {
      return typeof(BaseGameViewModel);
    }
  }
  public override bool IsMultiInstance
  {
    get
    {
      // False marks this view type as single-instance, unlike the entity and environment views,
      // which return true.
      return false;
    }
  }
	/// <summary>
	/// Strongly typed access to ViewModelObject.
	/// </summary>
	public BaseGameViewModel BaseGame
  {
    get
    {
      // Casts the untyped model, so a ViewModelObject of any other type throws
      // InvalidCastException here; every lambda in Bind and every Execute method goes through this
      // getter.
      return (BaseGameViewModel)this.ViewModelObject;
    }
    set
    {
      ViewModelObject = value;
    }
  }
  //required methods that can be overridden by deriving class
  public virtual void GameStateChanged (GameStates value) {}
  public virtual void CurrentThemeChanged (string value) {}
  public virtual void RoomsClearedChanged (int value) {}
  public virtual void EnemiesLeftChanged (int value) {}
  public virtual void TotalXPChanged (int value) {}
  public virtual void LevelChanged (int value) {}
  public virtual void CashChanged (int value) {}
  public virtual void GemsChanged (int value) {}
  public virtual void PrevXPChanged (int value) {}
  public virtual void NextXPChanged (int value) {}
  public virtual void ScoreChanged (int value) {}
  public virtual void BossStageChanged (bool value) {}
  public virtual void AudioMuteChanged (bool value) {}



	public virtual void PlayersAdded(PlayerViewBase player)
	{
		this._PlayersList.Add (player);

	}
	/// <summary>
	/// Takes the view out of the tracking list and destroys its whole GameObject, so a removed
	/// player's view is gone rather than detached; the argument must be non-null because its
	/// gameObject is read.
	/// </summary>
	public virtual void PlayersRemoved(PlayerViewBase player)
	{
		this._PlayersList.Remove (player);

		Destroy (player.gameObject);
	}
	/// <summary>
	/// The binding's create handler routes here for each player model that needs a view, so
	/// overriding this is where a different prefab or setup can be chosen, as long as a ViewBase is
	/// returned.
	/// </summary>
	public virtual ViewBase CreatePlayersView(PlayerViewModel player)
	{

		return InstantiateView(player);
	}

	public virtual void EnemiesAdded(EnemyViewBase enemy)
	{
		this._EnemiesList.Add (enemy);

	}
	public virtual void EnemiesRemoved(EnemyViewBase enemy)
	{
		this._EnemiesList.Remove (enemy);

		Destroy (enemy.gameObject);
	}
	public virtual ViewBase CreateEnemiesView(EnemyViewModel enemy)
	{

		return InstantiateView(enemy);
	}

	public virtual void RoomsAdded(EnvironmentViewBase environment)
	{
		this._RoomsList.Add (environment);

	}
	public virtual void RoomsRemoved(EnvironmentViewBase environment)
	{
		this._RoomsList.Remove (environment);

		Destroy (environment.gameObject);
	}
	public virtual ViewBase CreateRoomsView(EnvironmentViewModel environment)
	{

		return InstantiateView(environment);
	}


  /// <summary>
  /// Generated method for binding the view to the view model.  This method shouldn't be overrided.  Instead
  /// override the viewmodel method it is bound to.  If this class is abstract then the overrided class will
  /// need to call this method.
  /// </summary>
  public override void Bind ()
  {
    
    // Property bindings come first, in declaration order, then the three collections; each block
    // runs only if its inspector switch is on.
    if (this._BindGameState)
    {
      // A lambda is passed rather than the property itself, so the BaseGame getter runs when the
      // binding invokes it, not at this line.
      this.ViewBindings.BindProperty(this, () => BaseGame._GameStateProperty, this.GameStateChanged);
    }
    if (this._BindCurrentTheme)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._CurrentThemeProperty, this.CurrentThemeChanged);
    }
    if (this._BindRoomsCleared)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._RoomsClearedProperty, this.RoomsClearedChanged);
    }
    if (this._BindEnemiesLeft)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._EnemiesLeftProperty, this.EnemiesLeftChanged);
    }
    if (this._BindTotalXP)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._TotalXPProperty, this.TotalXPChanged);
    }
    if (this._BindLevel)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._LevelProperty, this.LevelChanged);
    }
    if (this._BindCash)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._CashProperty, this.CashChanged);
    }
    if (this._BindGems)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._GemsProperty, this.GemsChanged);
    }
    if (this._BindPrevXP)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._PrevXPProperty, this.PrevXPChanged);
    }
    if (this._BindNextXP)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._NextXPProperty, this.NextXPChanged);
    }
    if (this._BindScore)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._ScoreProperty, this.ScoreChanged);
    }
    if (this._BindBossStage)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._BossStageProperty, this.BossStageChanged);
    }
    if (this._BindAudioMute)
    {
      this.ViewBindings.BindProperty(this, () => BaseGame._AudioMuteProperty, this.AudioMuteChanged);
    }
    if (this._BindPlayers )
    {
        var containerCollectionBinding = ViewBindings.BindToViewCollection(this, () => BaseGame._PlayersProperty , false);
        // The add and remove handlers downcast with as, so an item that is not a PlayerViewBase
        // reaches PlayersAdded or PlayersRemoved as null.
        containerCollectionBinding.SetAddHandler(item => PlayersAdded(item as PlayerViewBase));
        containerCollectionBinding.SetRemoveHandler(item => PlayersRemoved(item as PlayerViewBase));
        // The create handler lets the binding ask this view for a new child view per model,
        // through the overridable CreatePlayersView.
        containerCollectionBinding.SetCreateHandler(viewModel => CreatePlayersView(viewModel as PlayerViewModel));
        // With no container assigned, SetParent is skipped, and created views are not explicitly
        // parented under a chosen transform.
        if (_PlayersContainer != null)
        {
            containerCollectionBinding.SetParent(_PlayersContainer);
        }
        if (_PlayersSceneFirst ) containerCollectionBinding.ViewFirst();
    }
    // Enemies repeat the Players wiring with their own switch, container, list and handlers; each
    // block declares its own containerCollectionBinding in a separate scope.
    if (this._BindEnemies )
    {
        var containerCollectionBinding = ViewBindings.BindToViewCollection(this, () => BaseGame._EnemiesProperty , false);
        containerCollectionBinding.SetAddHandler(item => EnemiesAdded(item as EnemyViewBase));
        containerCollectionBinding.SetRemoveHandler(item => EnemiesRemoved(item as EnemyViewBase));
        containerCollectionBinding.SetCreateHandler(viewModel => CreateEnemiesView(viewModel as EnemyViewModel));
        if (_EnemiesContainer != null)
        {
            containerCollectionBinding.SetParent(_EnemiesContainer);
        }
        if (_EnemiesSceneFirst ) containerCollectionBinding.ViewFirst();
    }
    // Rooms use the same pattern, with EnvironmentViewBase views tracked in _RoomsList.
    if (this._BindRooms )
    {
        var containerCollectionBinding = ViewBindings.BindToViewCollection(this, () => BaseGame._RoomsProperty , false);
        containerCollectionBinding.SetAddHandler(item => RoomsAdded(item as EnvironmentViewBase));
        containerCollectionBinding.SetRemoveHandler(item => RoomsRemoved(item as EnvironmentViewBase));
        containerCollectionBinding.SetCreateHandler(viewModel => CreateRoomsView(viewModel as EnvironmentViewModel));
        if (_RoomsContainer != null)
        {
            containerCollectionBinding.SetParent(_RoomsContainer);
        }
        if (_RoomsSceneFirst ) containerCollectionBinding.ViewFirst();
    }
  }

  /// <summary>
  /// Abstract method that is overrided in order to request the view model that this view will use.
	/// </summary>
	public override ViewModel CreateModel()
  {
		// The controller is resolved from the shared GameManager container each time a model is
		// created, and RequestViewModel uses it to supply this view's model.
		return RequestViewModel(GameManager.Container.Resolve<BaseGameController>());
  }
  /// <summary>
  /// Generated method for executing the BeginGame command on the ViewModel.
  /// </summary>
  public virtual void ExecuteBeginGame ()
  {
    // Each Execute method hands the model's command to ExecuteCommand instead of invoking it
    // directly, so the command runs through the base view's execution path; BaseGame must already
    // hold a model of the right type.
    this.ExecuteCommand(this.BaseGame.BeginGame);
  }
  /// <summary>
  /// Generated method for executing the NextLevel command on the ViewModel.
  /// </summary>
  public virtual void ExecuteNextLevel ()
  {
    this.ExecuteCommand(this.BaseGame.NextLevel);
  }
  /// <summary>
  /// Generated method for executing the GameOver command on the ViewModel.
  /// </summary>
  public virtual void ExecuteGameOver ()
  {
    this.ExecuteCommand(this.BaseGame.GameOver);
  }
  /// <summary>
  /// Generated method for executing the LoadData command on the ViewModel.
  /// </summary>
  public virtual void ExecuteLoadData ()
  {
    this.ExecuteCommand(this.BaseGame.LoadData);
  }
  /// <summary>
  /// Generated method for executing the SaveData command on the ViewModel.
  /// </summary>
  public virtual void ExecuteSaveData ()
  {
    this.ExecuteCommand(this.BaseGame.SaveData);
  }

  /// <summary>
  /// Generated method that persists the properties supplied by the user into the view model.
	/// </summary>
	protected override void InitializeViewModel(ViewModel viewModel)
  {
    // The cast requires a BaseGameViewModel; any other model type throws here before any value is
    // copied.
    BaseGameViewModel viewModelObject = (BaseGameViewModel)viewModel;
    // Every inspector value overwrites the model's, including unset defaults such as 0, false and
    // null, so a model's own earlier values for these properties do not survive this call.
    viewModelObject.GameState = this._GameState;
    viewModelObject.CurrentTheme = this._CurrentTheme;
    viewModelObject.RoomsCleared = this._RoomsCleared;
    viewModelObject.EnemiesLeft = this._EnemiesLeft;
    viewModelObject.TotalXP = this._TotalXP;
    viewModelObject.Level = this._Level;
    viewModelObject.Cash = this._Cash;
    viewModelObject.Gems = this._Gems;
    viewModelObject.PrevXP = this._PrevXP;
    viewModelObject.NextXP = this._NextXP;
    viewModelObject.Score = this._Score;
    viewModelObject.BossStage = this._BossStage;
    viewModelObject.AudioMute = this._AudioMute;
  }

}
