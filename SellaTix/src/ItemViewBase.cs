// =============================================================================
// ItemViewBase.cs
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
/// Base Unity view for items. Nine serialized inspector values seed an ItemViewModel when the view
/// creates its model, and nine optional bindings send later property changes to empty virtual
/// handlers that subclasses override. CreateModel requests the model through an ItemController
/// resolved from GameManager.Container, InitializeViewModel copies the fields in, and Bind wires
/// each handler whose _Bind toggle is set. ExecutePickUp and ExecuteActivate pass an entity to the
/// model's commands. CoinViewBase, BuffPotionViewBase and KeyViewBase extend it and call base.Bind
/// and base.InitializeViewModel before their own steps.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class ItemViewBase : ViewBase
{
    /// <summary>
    /// Each toggle pairs with one model property and the handler named in its attribute; that
    /// handler is bound only if the toggle is true when Bind runs.
    /// </summary>
    [UFToggleGroup("IsInstant")]
    [HideInInspector]
    [UFRequireInstanceMethod("IsInstantChanged")]
    public bool _BindIsInstant;
    [UFToggleGroup("IsConsumable")]
    [HideInInspector]
    [UFRequireInstanceMethod("IsConsumableChanged")]
    public bool _BindIsConsumable;
    [UFToggleGroup("Name")]
    [HideInInspector]
    [UFRequireInstanceMethod("NameChanged")]
    public bool _BindName;
    [UFToggleGroup("UISpriteName")]
    [HideInInspector]
    [UFRequireInstanceMethod("UISpriteNameChanged")]
    public bool _BindUISpriteName;
    [UFToggleGroup("Rank")]
    [HideInInspector]
    [UFRequireInstanceMethod("RankChanged")]
    public bool _BindRank;
    [UFToggleGroup("ForSale")]
    [HideInInspector]
    [UFRequireInstanceMethod("ForSaleChanged")]
    public bool _BindForSale;
    [UFToggleGroup("Cost")]
    [HideInInspector]
    [UFRequireInstanceMethod("CostChanged")]
    public bool _BindCost;
    [UFToggleGroup("GemCost")]
    [HideInInspector]
    [UFRequireInstanceMethod("GemCostChanged")]
    public bool _BindGemCost;
    [UFToggleGroup("Description")]
    [HideInInspector]
    [UFRequireInstanceMethod("DescriptionChanged")]
    public bool _BindDescription;
    /// <summary>
    /// InitializeViewModel copies all nine into the model.
    /// </summary>
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _IsInstant;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _IsConsumable;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public string _Name;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public string _UISpriteName;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public Ranks _Rank;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _ForSale;
    /// <summary>
    /// _Cost and _GemCost are separate int fields copied to separate model properties; nothing here
    /// combines or range-checks them, so any value, negative included, passes through.
    /// </summary>
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _Cost;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _GemCost;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public string _Description;

    public override Type ViewModelType
    {
        get { return typeof (ItemViewModel); }
    }

    public override bool IsMultiInstance
    {
        get { return true; }
    }

    /// <summary>
    /// Typed access to ViewModelObject; the direct cast throws InvalidCastException for a model of
    /// another type and returns null when none is set.
    /// </summary>
    public new ItemViewModel Item
    {
        get { return (ItemViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// Empty by default; an override runs only if _BindIsInstant was true when Bind ran.
    /// </summary>
    public virtual void IsInstantChanged(bool value)
    {
    }

    public virtual void IsConsumableChanged(bool value)
    {
    }

    public virtual void NameChanged(string value)
    {
    }

    public virtual void UISpriteNameChanged(string value)
    {
    }

    public virtual void RankChanged(Ranks value)
    {
    }

    public virtual void ForSaleChanged(bool value)
    {
    }

    public virtual void CostChanged(int value)
    {
    }

    public virtual void GemCostChanged(int value)
    {
    }

    public virtual void DescriptionChanged(string value)
    {
    }

    /// <summary>
    /// Does not call base.Bind; subclasses such as CoinViewBase call this method first and then add
    /// their own bindings, so the item bindings are wired before theirs.
    /// </summary>
    public override void Bind()
    {
        if (_BindIsInstant)
        {
            this.BindProperty(() => Item._IsInstantProperty, IsInstantChanged);
        }
        if (_BindIsConsumable)
        {
            this.BindProperty(() => Item._IsConsumableProperty, IsConsumableChanged);
        }
        if (_BindName)
        {
            this.BindProperty(() => Item._NameProperty, NameChanged);
        }
        if (_BindUISpriteName)
        {
            this.BindProperty(() => Item._UISpriteNameProperty, UISpriteNameChanged);
        }
        if (_BindRank)
        {
            this.BindProperty(() => Item._RankProperty, RankChanged);
        }
        if (_BindForSale)
        {
            this.BindProperty(() => Item._ForSaleProperty, ForSaleChanged);
        }
        if (_BindCost)
        {
            this.BindProperty(() => Item._CostProperty, CostChanged);
        }
        if (_BindGemCost)
        {
            this.BindProperty(() => Item._GemCostProperty, GemCostChanged);
        }
        if (_BindDescription)
        {
            this.BindProperty(() => Item._DescriptionProperty, DescriptionChanged);
        }
    }

    public override ViewModel CreateModel()
    {
        // The resolved controller is handed to RequestViewModel, whose result is returned as is.
        return RequestViewModel(GameManager.Container.Resolve<ItemController>());
    }

    /// <summary>
    /// Both commands take the acting entity as their argument through ExecuteCommand.
    /// </summary>
    public virtual void ExecutePickUp(EntityViewModel entity)
    {
        this.ExecuteCommand(Item.PickUp, entity);
    }

    public virtual void ExecuteActivate(EntityViewModel entity)
    {
        this.ExecuteCommand(Item.Activate, entity);
    }

    /// <summary>
    /// For example, a CoinViewBase with _Cost 5 and _Value 10 gets Cost 5 from this method and then
    /// Value 10, because CoinViewBase calls this method before setting its own field.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        // Throws InvalidCastException if the model is not an ItemViewModel, before any field is
        // copied.
        var model = (ItemViewModel) viewModel;
        model.IsInstant = _IsInstant;
        model.IsConsumable = _IsConsumable;
        model.Name = _Name;
        model.UISpriteName = _UISpriteName;
        model.Rank = _Rank;
        model.ForSale = _ForSale;
        model.Cost = _Cost;
        model.GemCost = _GemCost;
        model.Description = _Description;
    }
}
