// =============================================================================
// ItemStackViewBase.cs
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
/// Abstract base for one inventory stack: a child item view plus quantity, favorite index and
/// selection state.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class ItemStackViewBase : ViewBase
{
    [UFToggleGroup("TheItem")]
    [HideInInspector]
    public bool _BindTheItem;
    [UFGroup("TheItem")]
    [HideInInspector]
    public GameObject _TheItemPrefab;
    [UFToggleGroup("Quantity")]
    [HideInInspector]
    [UFRequireInstanceMethod("QuantityChanged")]
    public bool _BindQuantity;
    [UFToggleGroup("FavoriteIndex")]
    [HideInInspector]
    [UFRequireInstanceMethod("FavoriteIndexChanged")]
    public bool _BindFavoriteIndex;
    [UFToggleGroup("IsSelected")]
    [HideInInspector]
    [UFRequireInstanceMethod("IsSelectedChanged")]
    public bool _BindIsSelected;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _TheItem;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _Quantity;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _FavoriteIndex;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _IsSelected;

    public override Type ViewModelType
    {
        get { return typeof (ItemStackViewModel); }
    }

    public override bool IsMultiInstance
    {
        get { return true; }
    }

    public new ItemStackViewModel ItemStack
    {
        get { return (ItemStackViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// The old item view is destroyed on every change. A new view is created for a non-null value,
    /// from _TheItemPrefab when one is assigned.
    /// </summary>
    public virtual void TheItemChanged(ItemViewModel value)
    {
        if (_TheItem != null)
        {
            // Destroy the old view
            Destroy(_TheItem.gameObject);
        }
        if (value == null)
        {
            return;
        }
        // Use the prefab or create a new view if it is null
        if (_TheItemPrefab == null)
        {
            // The cast throws if the created view does not derive from ItemViewBase. Key, coin and
            // buff potion views all do.
            _TheItem =
                (ItemViewBase)InstantiateView(value);
        }
        else
        {
            _TheItem =
                (ItemViewBase)InstantiateView(_TheItemPrefab, value);
        }
    }

    public virtual void QuantityChanged(int value)
    {
    }

    public virtual void FavoriteIndexChanged(int value)
    {
    }

    public virtual void IsSelectedChanged(bool value)
    {
    }

    public override void Bind()
    {
        if (_BindTheItem)
        {
            this.BindProperty(() => ItemStack._TheItemProperty, TheItemChanged);
        }
        if (_BindQuantity)
        {
            this.BindProperty(() => ItemStack._QuantityProperty, QuantityChanged);
        }
        if (_BindFavoriteIndex)
        {
            this.BindProperty(() => ItemStack._FavoriteIndexProperty, FavoriteIndexChanged);
        }
        if (_BindIsSelected)
        {
            this.BindProperty(() => ItemStack._IsSelectedProperty, IsSelectedChanged);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<ItemStackController>());
    }

    /// <summary>
    /// Use and Drop take no argument, so each command acts only on this stack's own view model.
    /// </summary>
    public virtual void ExecuteUse()
    {
        this.ExecuteCommand(ItemStack.Use);
    }

    public virtual void ExecuteDrop()
    {
        this.ExecuteCommand(ItemStack.Drop);
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var model = (ItemStackViewModel) viewModel;
        // TheItem is null when no item view exists or its model is not an ItemViewModel.
        model.TheItem = _TheItem == null ? null : _TheItem.ViewModelObject as ItemViewModel;
        model.Quantity = _Quantity;
        model.FavoriteIndex = _FavoriteIndex;
        model.IsSelected = _IsSelected;
    }
}
