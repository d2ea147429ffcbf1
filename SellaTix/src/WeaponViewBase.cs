// =============================================================================
// WeaponViewBase.cs
// WARNING: May be overwritten automatically as part of the build process!
// The View is intended for UI related animations and elements. Think of it like
// the aesthetic wrapper for your view model.
// =============================================================================

using Invert.Core.GraphDesigner;
using Invert.Core;
using System;
using Invert.Data;
using Invert.MVVM;
using Invert.IOC;
using UnityEngine;

/// <summary>
/// Abstract base that binds a WeaponViewModel. PlayerViewBase creates these as child views and
/// casts them to this type.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class WeaponViewBase : EquipmentViewBase
{
    [UFToggleGroup("Strength")]
    [HideInInspector]
    [UFRequireInstanceMethod("StrengthChanged")]
    public bool _BindStrength;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _Strength;

    public override Type ViewModelType
    {
        get { return typeof (WeaponViewModel); }
    }

    public override bool IsMultiInstance
    {
        get { return true; }
    }

    public new WeaponViewModel Weapon
    {
        get { return (WeaponViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public virtual void StrengthChanged(int value)
    {
    }

    public override void Bind()
    {
        // Equipment bindings from EquipmentViewBase are made before Strength.
        base.Bind();
        if (_BindStrength)
        {
            this.BindProperty(() => Weapon._StrengthProperty, StrengthChanged);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<WeaponController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        // Base initialization runs first, then Strength, the prefab's serialized one.
        base.InitializeViewModel(viewModel);
        var model = (WeaponViewModel) viewModel;
        model.Strength = _Strength;
    }
}
