// =============================================================================
// BuffPotionViewBase.cs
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
/// Item view that owns one child buff view, which BuffChanged creates and replaces.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class BuffPotionViewBase : ItemViewBase
{
    [UFToggleGroup("Buff")]
    [HideInInspector]
    public bool _BindBuff;
    [UFGroup("Buff")]
    [HideInInspector]
    public GameObject _BuffPrefab;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _Buff;

    public override Type ViewModelType
    {
        get { return typeof (BuffPotionViewModel); }
    }

    public override bool IsMultiInstance
    {
        get { return true; }
    }

    public new BuffPotionViewModel BuffPotion
    {
        get { return (BuffPotionViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// The old buff view is destroyed on every change. A new view is created for a non-null value,
    /// from _BuffPrefab when one is assigned.
    /// </summary>
    public virtual void BuffChanged(BuffViewModel value)
    {
        if (_Buff != null)
        {
            // Destroy the old view
            Destroy(_Buff.gameObject);
        }
        if (value == null)
        {
            return;
        }
        // Use the prefab or create a new view if it is null
        if (_BuffPrefab == null)
        {
            // The cast throws if the created view does not derive from BuffViewBase.
            _Buff =
                (BuffViewBase)InstantiateView(value);
        }
        else
        {
            _Buff =
                (BuffViewBase)InstantiateView(_BuffPrefab, value);
        }
    }

    public override void Bind()
    {
        base.Bind();
        if (_BindBuff)
        {
            this.BindProperty(() => BuffPotion._BuffProperty, BuffChanged);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<BuffPotionController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var model = (BuffPotionViewModel) viewModel;
        // Buff is null when no buff view exists or its model is not a BuffViewModel.
        model.Buff = _Buff == null ? null : _Buff.ViewModelObject as BuffViewModel;
    }
}
