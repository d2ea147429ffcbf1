// =============================================================================
// EnemyViewBase.cs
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
/// Abstract base that binds an EnemyViewModel. Type, Class and Rank each reach their empty handler
/// only when the matching toggle is on.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class EnemyViewBase : EntityViewBase
{
    [UFToggleGroup("Type")]
    [HideInInspector]
    [UFRequireInstanceMethod("TypeChanged")]
    public bool _BindType;
    [UFToggleGroup("Class")]
    [HideInInspector]
    [UFRequireInstanceMethod("ClassChanged")]
    public bool _BindClass;
    [UFToggleGroup("Rank")]
    [HideInInspector]
    [UFRequireInstanceMethod("RankChanged")]
    public bool _BindRank;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public string _Type;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public string _Class;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public Ranks _Rank;

    public override Type ViewModelType
    {
        get { return typeof (EnemyViewModel); }
    }

    public override bool IsMultiInstance
    {
        get { return true; }
    }

    public new EnemyViewModel Enemy
    {
        get { return (EnemyViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public virtual void TypeChanged(string value)
    {
    }

    public virtual void ClassChanged(string value)
    {
    }

    public virtual void RankChanged(Ranks value)
    {
    }

    public override void Bind()
    {
        // Entity bindings from the base class are made before the enemy's own.
        base.Bind();
        if (_BindType)
        {
            this.BindProperty(() => Enemy._TypeProperty, TypeChanged);
        }
        if (_BindClass)
        {
            this.BindProperty(() => Enemy._ClassProperty, ClassChanged);
        }
        if (_BindRank)
        {
            this.BindProperty(() => Enemy._RankProperty, RankChanged);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<EnemyController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        // The cast throws if the model is not an EnemyViewModel. The strings copied here are the
        // prefab's serialized ones.
        var model = (EnemyViewModel) viewModel;
        model.Type = _Type;
        model.Class = _Class;
        model.Rank = _Rank;
    }
}
