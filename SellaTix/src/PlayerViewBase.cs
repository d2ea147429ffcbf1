// =============================================================================
// PlayerViewBase.cs
// WARNING: May be overwritten automatically as part of the build process!
// The View is intended for UI related animations and elements. Think of it like
// the aesthetic wrapper for your view model.
// =============================================================================

using System.Collections.Generic;
using Invert.Core.GraphDesigner;
using Invert.Core;
using System;
using Invert.Data;
using Invert.MVVM;
using Invert.IOC;
using UnityEngine;

/// <summary>
/// Unity view for the player, built on EntityViewBase. Serialized inspector values seed a
/// PlayerViewModel, and optional bindings send its property changes and talisman collection changes
/// to handlers that subclasses can override. CreateModel requests the model through a
/// PlayerController from GameManager.Container. InitializeViewModel runs the entity initialization
/// and then copies the weapon reference and the player fields, and Bind wires the entity bindings
/// before the player ones. The weapon binding replaces a child weapon view on each change, while
/// the talisman binding creates, tracks and destroys one view per talisman model. ExecuteLoadData
/// and ExecuteSaveData fire commands that take no argument.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class PlayerViewBase : EntityViewBase
{
    /// <summary>
    /// When true, Bind routes Weapon changes to WeaponChanged, which rebuilds the child view;
    /// _WeaponPrefab then picks the template, or the default view for the model is used when it is
    /// left empty.
    /// </summary>
    [UFToggleGroup("Weapon")]
    [HideInInspector]
    public bool _BindWeapon;
    [UFGroup("Weapon")]
    [HideInInspector]
    public GameObject _WeaponPrefab;
    [UFToggleGroup("IsLocal")]
    [HideInInspector]
    [UFRequireInstanceMethod("IsLocalChanged")]
    public bool _BindIsLocal;
    [UFToggleGroup("HealthUpgrades")]
    [HideInInspector]
    [UFRequireInstanceMethod("HealthUpgradesChanged")]
    public bool _BindHealthUpgrades;
    [UFToggleGroup("ArmorUpgrades")]
    [HideInInspector]
    [UFRequireInstanceMethod("ArmorUpgradesChanged")]
    public bool _BindArmorUpgrades;
    [UFToggleGroup("StrengthUpgrades")]
    [HideInInspector]
    [UFRequireInstanceMethod("StrengthUpgradesChanged")]
    public bool _BindStrengthUpgrades;
    [UFToggleGroup("SpeedUpgrades")]
    [HideInInspector]
    [UFRequireInstanceMethod("SpeedUpgradesChanged")]
    public bool _BindSpeedUpgrades;
    [UFToggleGroup("AutoAttack")]
    [HideInInspector]
    [UFRequireInstanceMethod("AutoAttackChanged")]
    public bool _BindAutoAttack;
    [UFToggleGroup("AutoPotion")]
    [HideInInspector]
    [UFRequireInstanceMethod("AutoPotionChanged")]
    public bool _BindAutoPotion;
    /// <summary>
    /// When true, Bind sets up the talisman collection binding; _TalismansContainer and
    /// _TalismansSceneFirst only take effect in that case.
    /// </summary>
    [UFToggleGroup("Talismans")]
    [HideInInspector]
    public bool _BindTalismans;
    /// <summary>
    /// TalismansAdded and TalismansRemoved need it assigned before the collection binding runs.
    /// </summary>
    [HideInInspector]
    public List<TalismanViewBase> _TalismansList;
    [UFGroup("Talismans")]
    [HideInInspector]
    public bool _TalismansSceneFirst;
    [UFGroup("Talismans")]
    [HideInInspector]
    public Transform _TalismansContainer;
    /// <summary>
    /// InitializeViewModel copies the View Model Properties fields into the new model.
    /// </summary>
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _Weapon;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _IsLocal;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _HealthUpgrades;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _ArmorUpgrades;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _StrengthUpgrades;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _SpeedUpgrades;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _AutoAttack;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _AutoPotion;

    public override Type ViewModelType
    {
        get { return typeof (PlayerViewModel); }
    }

    public override bool IsMultiInstance
    {
        get { return true; }
    }

    /// <summary>
    /// Typed access to ViewModelObject; the direct cast throws InvalidCastException for any other
    /// model type.
    /// </summary>
    public new PlayerViewModel Player
    {
        get { return (PlayerViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// The old weapon view is destroyed on every change. A new view is created for a non-null
    /// value, from _WeaponPrefab when one is assigned.
    /// </summary>
    public virtual void WeaponChanged(WeaponViewModel value)
    {
        if (_Weapon != null)
        {
            // Destroy the old view
            Destroy(_Weapon.gameObject);
        }
        // Returning here after the destroy leaves _Weapon unassigned, so it still refers to the
        // destroyed view until the next non-null value arrives.
        if (value == null)
        {
            return;
        }
        // Use the prefab or create a new view if it is null
        if (_WeaponPrefab == null)
        {
            // The cast throws InvalidCastException if the instantiated view is not a
            // WeaponViewBase.
            _Weapon =
                (WeaponViewBase)InstantiateView(value);
        }
        else
        {
            _Weapon =
                (WeaponViewBase)InstantiateView(_WeaponPrefab, value);
        }
    }

    public virtual void IsLocalChanged(bool value)
    {
    }

    public virtual void HealthUpgradesChanged(int value)
    {
    }

    public virtual void ArmorUpgradesChanged(int value)
    {
    }

    public virtual void StrengthUpgradesChanged(int value)
    {
    }

    public virtual void SpeedUpgradesChanged(int value)
    {
    }

    public virtual void AutoAttackChanged(bool value)
    {
    }

    public virtual void AutoPotionChanged(bool value)
    {
    }


    /// <summary>
    /// Adds the view to _TalismansList; Bind passes it through an as cast, so a view of another
    /// type arrives here as null.
    /// </summary>
    public virtual void TalismansAdded(TalismanViewBase talisman)
    {
        _TalismansList.Add(talisman);
    }

    /// <summary>
    /// Removes the view from the list and then destroys its GameObject; List.Remove returns false
    /// without throwing if the view was not tracked, and the destroy still runs.
    /// </summary>
    public virtual void TalismansRemoved(TalismanViewBase talisman)
    {
        _TalismansList.Remove(talisman);
        Destroy(talisman.gameObject);
    }
    
    /// <summary>
    /// Instantiates the default view for the model without a prefab; an override can supply a
    /// different view.
    /// </summary>
    public virtual ViewBase CreateTalismansView(TalismanViewModel talisman)
    {
        return InstantiateView(talisman);
    }

    public override void Bind()
    {
        // Entity bindings are wired before any of the player bindings below.
        base.Bind();
        if (_BindWeapon)
        {
            this.BindProperty(() => Player._WeaponProperty, WeaponChanged);
        }
        if (_BindIsLocal)
        {
            this.BindProperty(() => Player._IsLocalProperty, IsLocalChanged);
        }
        if (_BindHealthUpgrades)
        {
            this.BindProperty(() => Player._HealthUpgradesProperty, HealthUpgradesChanged);
        }
        if (_BindArmorUpgrades)
        {
            this.BindProperty(() => Player._ArmorUpgradesProperty, ArmorUpgradesChanged);
        }
        if (_BindStrengthUpgrades)
        {
            this.BindProperty(() => Player._StrengthUpgradesProperty, StrengthUpgradesChanged);
        }
        if (_BindSpeedUpgrades)
        {
            this.BindProperty(() => Player._SpeedUpgradesProperty, SpeedUpgradesChanged);
        }
        if (_BindAutoAttack)
        {
            this.BindProperty(() => Player._AutoAttackProperty, AutoAttackChanged);
        }
        if (_BindAutoPotion)
        {
            this.BindProperty(() => Player._AutoPotionProperty, AutoPotionChanged);
        }
        if (_BindTalismans)
        {
            // Handlers for add, remove and view creation are attached to the returned binding; the
            // create handler casts with as, so a model that is not a TalismanViewModel reaches
            // CreateTalismansView as null.
            var collectionBinding = this.BindToViewCollection(() => Player._TalismansProperty, false); 
            collectionBinding.SetAddHandler((item) => TalismansAdded(item as TalismanViewBase));
            collectionBinding.SetRemoveHandler((item) => TalismansRemoved(item as TalismanViewBase));
            collectionBinding.SetCreateHandler(viewModel => CreateTalismansView(viewModel as  TalismanViewModel));
            // Without an assigned container, no parent is set on the binding.
            if (_TalismansContainer != null)
            {
                collectionBinding.SetParent(_TalismansContainer);
            }
            // ViewFirst runs last, after the parent is set, and only when _TalismansSceneFirst is
            // true.
            if (_TalismansSceneFirst)
                collectionBinding.ViewFirst();
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<PlayerController>());
    }

    /// <summary>
    /// Both commands are fired without an argument through ExecuteCommand.
    /// </summary>
    public virtual void ExecuteLoadData()
    {
        this.ExecuteCommand(Player.LoadData);
    }

    public virtual void ExecuteSaveData()
    {
        this.ExecuteCommand(Player.SaveData);
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var model = (PlayerViewModel) viewModel;
        // The weapon reference comes from the assigned child view's model; the as cast yields null
        // if no view is set or its model is not a WeaponViewModel.
        model.Weapon = _Weapon == null ? null : _Weapon.ViewModelObject as WeaponViewModel;
        // The remaining values are the serialized inspector ones; the upgrade counts are copied as
        // they are, with no range check here.
        model.IsLocal = _IsLocal;
        model.HealthUpgrades = _HealthUpgrades;
        model.ArmorUpgrades = _ArmorUpgrades;
        model.StrengthUpgrades = _StrengthUpgrades;
        model.SpeedUpgrades = _SpeedUpgrades;
        model.AutoAttack = _AutoAttack;
        model.AutoPotion = _AutoPotion;
    }
}
