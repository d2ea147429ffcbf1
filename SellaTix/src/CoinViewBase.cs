// =============================================================================
// CoinViewBase.cs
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
/// Item view that adds one bound property, Value.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class CoinViewBase : ItemViewBase
{
    [UFToggleGroup("Value")]
    [HideInInspector]
    [UFRequireInstanceMethod("ValueChanged")]
    public bool _BindValue;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _Value;

    public override Type ViewModelType
    {
        get { return typeof (CoinViewModel); }
    }

    public override bool IsMultiInstance
    {
        get { return true; }
    }

    public new CoinViewModel Coin
    {
        get { return (CoinViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public virtual void ValueChanged(int value)
    {
    }

    public override void Bind()
    {
        // Item bindings are made before Value is bound.
        base.Bind();
        if (_BindValue)
        {
            this.BindProperty(() => Coin._ValueProperty, ValueChanged);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<CoinController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        // Item fields are copied first, then Value.
        base.InitializeViewModel(viewModel);
        var model = (CoinViewModel) viewModel;
        model.Value = _Value;
    }
}
