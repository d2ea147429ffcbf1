using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Invert.Core;


/// <summary>
/// Base view for a creature: stats, state, target, buffs and inventory, plus commands that forward
/// to the entity view model.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class EntityViewBase : ViewBase
{
  [UFRequireInstanceMethod("CurrentHealthChanged")]
  [UFToggleGroup("CurrentHealth")]
  [HideInInspector]
  public bool _BindCurrentHealth ; 

  [UFRequireInstanceMethod("HealthChanged")]
  [UFToggleGroup("Health")]
  [HideInInspector]
  public bool _BindHealth ; 

  [UFRequireInstanceMethod("ArmorChanged")]
  [UFToggleGroup("Armor")]
  [HideInInspector]
  public bool _BindArmor ; 

  [UFRequireInstanceMethod("SpeedChanged")]
  [UFToggleGroup("Speed")]
  [HideInInspector]
  public bool _BindSpeed ; 

  [UFRequireInstanceMethod("StrengthChanged")]
  [UFToggleGroup("Strength")]
  [HideInInspector]
  public bool _BindStrength ; 

  [UFRequireInstanceMethod("StateChanged")]
  [UFToggleGroup("State")]
  [HideInInspector]
  public bool _BindState ; 

  /// <summary>
  /// Target has no UFRequireInstanceMethod attribute because TargetChanged already has a body here.
  /// </summary>
  [UFToggleGroup("Target")]
  [HideInInspector]
  public bool _BindTarget ; 
  /// <summary>
  /// Optional prefab for the target's view; when null, TargetChanged instantiates the default view
  /// for the target view model.
  /// </summary>
  [UFGroup("Target")]
  [HideInInspector]
  public GameObject _TargetPrefab ; 

  [UFRequireInstanceMethod("NameChanged")]
  [UFToggleGroup("Name")]
  [HideInInspector]
  public bool _BindName ; 

  [UFRequireInstanceMethod("IsInvulnerableChanged")]
  [UFToggleGroup("IsInvulnerable")]
  [HideInInspector]
  public bool _BindIsInvulnerable ; 

  [UFRequireInstanceMethod("LevelChanged")]
  [UFToggleGroup("Level")]
  [HideInInspector]
  public bool _BindLevel ; 

  [UFToggleGroup("Buffs")]
  [HideInInspector]
  public bool _BindBuffs ; 

  /// <summary>
  /// Mirrors the views bound to the Buffs collection and must be non-null before the first add.
  /// </summary>
  [HideInInspector]
  public List<BuffViewBase> _BuffsList ; 

  [UFGroup("Buffs")]
  [HideInInspector]
  public bool _BuffsSceneFirst  ; 

  [UFGroup("Buffs")]
  [HideInInspector]
  public Transform _BuffsContainer ; 

  [UFToggleGroup("Inventory")]
  [HideInInspector]
  public bool _BindInventory ; 

  [HideInInspector]
  public List<ItemStackViewBase> _InventoryList ; 

  [UFGroup("Inventory")]
  [HideInInspector]
  public bool _InventorySceneFirst  ; 

  [UFGroup("Inventory")]
  [HideInInspector]
  public Transform _InventoryContainer ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _CurrentHealth ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _Health ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _Armor ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _Speed ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _Strength ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public States _State ; 

  /// <summary>
  /// Starting target, given as a scene view; InitializeViewModel passes its view model along only
  /// when it is an EntityViewModel.
  /// </summary>
  [UFGroup("View Model Properties")]
  [HideInInspector]
  public ViewBase _Target ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public string _Name ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public bool _IsInvulnerable ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public int _Level ; 
  /// <summary>
  /// The type of the view model used by this view.
  /// </summary>
  public override Type ViewModelType
  {
    get
    {
      return typeof(EntityViewModel);
    }
  }
  /// <summary>
  /// True: each creature view owns a separate EntityViewModel.
  /// </summary>
  public override bool IsMultiInstance
  {
    get
    {
      return true;
    }
  }
	/// <summary>
	/// Strongly typed access to ViewModelObject.
	/// </summary>
	public EntityViewModel Entity
  {
    get
    {
      return (EntityViewModel)this.ViewModelObject;
    }
    set
    {
      ViewModelObject = value;
    }
  }
  //required methods that can be overridden by deriving class
  public virtual void CurrentHealthChanged (int value) {}
  public virtual void HealthChanged (int value) {}
  public virtual void ArmorChanged (int value) {}
  public virtual void SpeedChanged (int value) {}
  public virtual void StrengthChanged (int value) {}
  public virtual void StateChanged (States value) {}
  /// <summary>
  /// Rebuilds the target view whenever the bound Target changes.
  /// </summary>
  public virtual void TargetChanged (EntityViewModel value)
  {
      // The current target view is destroyed on every change, and a null target gets no new view.
      if (_Target != null)
      {
          Destroy(_Target.gameObject);
      }
      if (value == null)
      {
          return;
      }
      if (_TargetPrefab == null)
      {
          // The cast to EntityViewBase throws if the instantiated view is of any other type.
          _Target = (EntityViewBase)InstantiateView(value);
      }
      else
      {
          _Target = (EntityViewBase)InstantiateView(_TargetPrefab, value);
      }
}
  public virtual void NameChanged (string value) {}
  public virtual void IsInvulnerableChanged (bool value) {}
  public virtual void LevelChanged (int value) {}



	public virtual void BuffsAdded(BuffViewBase buff)
	{
		this._BuffsList.Add (buff);

	}
	/// <summary>
	/// Destroys the removed buff's GameObject after dropping it from _BuffsList.
	/// </summary>
	public virtual void BuffsRemoved(BuffViewBase buff)
	{
		this._BuffsList.Remove (buff);

		Destroy (buff.gameObject);
	}
	public virtual ViewBase CreateBuffsView(BuffViewModel buff)
	{

		return InstantiateView(buff);
	}

	public virtual void InventoryAdded(ItemStackViewBase itemStack)
	{
		this._InventoryList.Add (itemStack);

	}
	/// <summary>
	/// Destroys the removed item stack's GameObject after dropping it from _InventoryList.
	/// </summary>
	public virtual void InventoryRemoved(ItemStackViewBase itemStack)
	{
		this._InventoryList.Remove (itemStack);

		Destroy (itemStack.gameObject);
	}
	public virtual ViewBase CreateInventoryView(ItemStackViewModel itemStack)
	{

		return InstantiateView(itemStack);
	}


  /// <summary>
  /// Generated method for binding the view to the view model.  This method shouldn't be overrided.  Instead
  /// override the viewmodel method it is bound to.  If this class is abstract then the overrided class will
  /// need to call this method.
  /// </summary>
  public override void Bind ()
  {
    
    if (this._BindCurrentHealth)
    {
      this.ViewBindings.BindProperty(this, () => Entity._CurrentHealthProperty, this.CurrentHealthChanged);
    }
    if (this._BindHealth)
    {
      this.ViewBindings.BindProperty(this, () => Entity._HealthProperty, this.HealthChanged);
    }
    if (this._BindArmor)
    {
      this.ViewBindings.BindProperty(this, () => Entity._ArmorProperty, this.ArmorChanged);
    }
    if (this._BindSpeed)
    {
      this.ViewBindings.BindProperty(this, () => Entity._SpeedProperty, this.SpeedChanged);
    }
    if (this._BindStrength)
    {
      this.ViewBindings.BindProperty(this, () => Entity._StrengthProperty, this.StrengthChanged);
    }
    if (this._BindState)
    {
      this.ViewBindings.BindProperty(this, () => Entity._StateProperty, this.StateChanged);
    }
    // TargetChanged is always the handler here; override it to change how target views are made.
    if (this._BindTarget)
    {
      this.ViewBindings.BindProperty(this, () => Entity._TargetProperty, this.TargetChanged);
    }
    if (this._BindName)
    {
      this.ViewBindings.BindProperty(this, () => Entity._NameProperty, this.NameChanged);
    }
    if (this._BindIsInvulnerable)
    {
      this.ViewBindings.BindProperty(this, () => Entity._IsInvulnerableProperty, this.IsInvulnerableChanged);
    }
    if (this._BindLevel)
    {
      this.ViewBindings.BindProperty(this, () => Entity._LevelProperty, this.LevelChanged);
    }
    if (this._BindBuffs )
    {
        // The final false argument to BindToViewCollection is the same for every collection
        // binding here.
        var containerCollectionBinding = ViewBindings.BindToViewCollection(this, () => Entity._BuffsProperty , false);
        containerCollectionBinding.SetAddHandler(item => BuffsAdded(item as BuffViewBase));
        containerCollectionBinding.SetRemoveHandler(item => BuffsRemoved(item as BuffViewBase));
        containerCollectionBinding.SetCreateHandler(viewModel => CreateBuffsView(viewModel as BuffViewModel));
        if (_BuffsContainer != null)
        {
            containerCollectionBinding.SetParent(_BuffsContainer);
        }
        if (_BuffsSceneFirst ) containerCollectionBinding.ViewFirst();
    }
    if (this._BindInventory )
    {
        var containerCollectionBinding = ViewBindings.BindToViewCollection(this, () => Entity._InventoryProperty , false);
        containerCollectionBinding.SetAddHandler(item => InventoryAdded(item as ItemStackViewBase));
        containerCollectionBinding.SetRemoveHandler(item => InventoryRemoved(item as ItemStackViewBase));
        containerCollectionBinding.SetCreateHandler(viewModel => CreateInventoryView(viewModel as ItemStackViewModel));
        if (_InventoryContainer != null)
        {
            containerCollectionBinding.SetParent(_InventoryContainer);
        }
        if (_InventorySceneFirst ) containerCollectionBinding.ViewFirst();
    }
  }

  /// <summary>
  /// Abstract method that is overrided in order to request the view model that this view will use.
	/// </summary>
	public override ViewModel CreateModel()
  {
		// Resolves EntityController from the container, which must be registered before a creature
		// view requests its view model.
		return RequestViewModel(GameManager.Container.Resolve<EntityController>());
  }
  /// <summary>
  /// Generated method for executing the Die command on the ViewModel.
  /// </summary>
  public virtual void ExecuteDie ()
  {
    this.ExecuteCommand(this.Entity.Die);
  }
  /// <summary>
  /// Generated method for executing the Attack command on the ViewModel.
  /// </summary>
  public virtual void ExecuteAttack ()
  {
    this.ExecuteCommand(this.Entity.Attack);
  }
  /// <summary>
  /// Generated method for executing the Move command on the ViewModel.
  /// </summary>
  public virtual void ExecuteMove (Vector3 arg)
  {
    // The Vector3 argument is passed to the Move command unchanged.
    this.ExecuteCommand(this.Entity.Move, arg);
  }
  /// <summary>
  /// Generated method for executing the TakeDamage command on the ViewModel.
  /// </summary>
  public virtual void ExecuteTakeDamage (int arg)
  {
    // The damage amount is passed on unchanged; any armor or invulnerability handling happens in
    // the command.
    this.ExecuteCommand(this.Entity.TakeDamage, arg);
  }
  /// <summary>
  /// Generated method for executing the ObtainItem command on the ViewModel.
  /// </summary>
  public virtual void ExecuteObtainItem (ItemViewModel item)
  {
    this.ExecuteCommand(this.Entity.ObtainItem, item);
  }
  /// <summary>
  /// Generated method for executing the UseItem command on the ViewModel.
  /// </summary>
  public virtual void ExecuteUseItem (ItemViewModel item)
  {
    this.ExecuteCommand(this.Entity.UseItem, item);
  }
  /// <summary>
  /// Generated method for executing the DropItem command on the ViewModel.
  /// </summary>
  public virtual void ExecuteDropItem (ItemViewModel item)
  {
    this.ExecuteCommand(this.Entity.DropItem, item);
  }

  /// <summary>
  /// Generated method that persists the properties supplied by the user into the view model.
	/// </summary>
	protected override void InitializeViewModel(ViewModel viewModel)
  {
    EntityViewModel viewModelObject = (EntityViewModel)viewModel;
    viewModelObject.CurrentHealth = this._CurrentHealth;
    viewModelObject.Health = this._Health;
    viewModelObject.Armor = this._Armor;
    viewModelObject.Speed = this._Speed;
    viewModelObject.Strength = this._Strength;
    viewModelObject.State = this._State;
    // A null _Target or a target without an EntityViewModel both give a null Target.
    viewModelObject.Target = (this._Target == null) ? (null) : (this._Target.ViewModelObject as EntityViewModel);
    viewModelObject.Name = this._Name;
    viewModelObject.IsInvulnerable = this._IsInvulnerable;
    viewModelObject.Level = this._Level;
  }

}
