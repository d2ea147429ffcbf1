// =============================================================================
// KeyViewBase.cs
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
/// Adds no properties of its own. It only changes the view model type and the controller.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class KeyViewBase : ItemViewBase
{
    public override Type ViewModelType
    {
        get { return typeof (KeyViewModel); }
    }

    public override bool IsMultiInstance
    {
        get { return true; }
    }

    public new KeyViewModel Key
    {
        get { return (KeyViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public override void Bind()
    {
        // All bindings come from ItemViewBase. This override adds nothing but keeps the hook for
        // subclasses.
        base.Bind();
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<KeyController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}
