// =============================================================================
// BuffViewBase.cs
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
/// Ties a Buff view model to a Unity view. Inspector fields seed the model's Duration, Name and
/// Description when the view creates its model, and optional bindings send later changes to
/// handlers that subclasses can override. CreateModel gets the model through a BuffController
/// resolved from GameManager.Container, InitializeViewModel fills it, and Bind wires only the
/// properties whose _Bind flag is set. ExecuteActivate passes an entity to the model's Activate
/// command.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class BuffViewBase : ViewBase
{
    [UFToggleGroup("Duration")]
    [HideInInspector]
    [UFRequireInstanceMethod("DurationChanged")]
    public bool _BindDuration;
    [UFToggleGroup("Name")]
    [HideInInspector]
    [UFRequireInstanceMethod("NameChanged")]
    public bool _BindName;
    [UFToggleGroup("Description")]
    [HideInInspector]
    [UFRequireInstanceMethod("DescriptionChanged")]
    public bool _BindDescription;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public float _Duration;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public string _Name;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public string _Description;

    public override Type ViewModelType
    {
        get { return typeof (BuffViewModel); }
    }

    public override bool IsMultiInstance
    {
        get { return true; }
    }

    /// <summary>
    /// Hides the base member with a typed view of ViewModelObject; the direct cast throws
    /// InvalidCastException if a model of another type is assigned.
    /// </summary>
    public new BuffViewModel Buff
    {
        get { return (BuffViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public virtual void DurationChanged(float value)
    {
    }

    public virtual void NameChanged(string value)
    {
    }

    public virtual void DescriptionChanged(string value)
    {
    }

    /// <summary>
    /// Each handler is wired only when its toggle is on, so with all three flags false none of the
    /// empty handlers is ever bound.
    /// </summary>
    public override void Bind()
    {
        if (_BindDuration)
        {
            this.BindProperty(() => Buff._DurationProperty, DurationChanged);
        }
        if (_BindName)
        {
            this.BindProperty(() => Buff._NameProperty, NameChanged);
        }
        if (_BindDescription)
        {
            this.BindProperty(() => Buff._DescriptionProperty, DescriptionChanged);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<BuffController>());
    }

    public virtual void ExecuteActivate(EntityViewModel entity)
    {
        // The entity goes to the Activate command as its argument through ExecuteCommand.
        this.ExecuteCommand(Buff.Activate, entity);
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        // The cast throws if the model is not a BuffViewModel, before any value is copied; the
        // three values are the serialized inspector ones, copied as they are.
        var model = (BuffViewModel) viewModel;
        model.Duration = _Duration;
        model.Name = _Name;
        model.Description = _Description;
    }
}
