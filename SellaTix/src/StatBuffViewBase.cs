/*
 * Defines the base view for a stat buff. When a new StatBuffViewModel is created, it fills in
 * health, armor, speed, strength and invulnerability from inspector fields. When bound, it
 * subscribes the virtual change hooks only for stats whose _Bind flag is set, and subclasses
 * override those hooks to react.
 */
using System;
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public abstract class StatBuffViewBase : BuffViewBase
{
    /// <summary>
    /// Each _Bind flag gates one subscription in Bind, and the attribute names the hook method that
    /// must exist for it.
    /// </summary>
    [UFToggleGroup("Health")]
    [UFRequireInstanceMethod("HealthChanged")]
    [HideInInspector]
    public bool _BindHealth;

    [UFRequireInstanceMethod("ArmorChanged")]
    [HideInInspector]
    [UFToggleGroup("Armor")]
    public bool _BindArmor;

    [HideInInspector]
    [UFToggleGroup("Speed")]
    [UFRequireInstanceMethod("SpeedChanged")]
    public bool _BindSpeed;

    [UFRequireInstanceMethod("StrengthChanged")]
    [HideInInspector]
    [UFToggleGroup("Strength")]
    public bool _BindStrength;

    [HideInInspector]
    [UFRequireInstanceMethod("InvulnerabilityChanged")]
    [UFToggleGroup("Invulnerability")]
    public bool _BindInvulnerability;

    /// <summary>
    /// Starting values copied into a new model by InitializeViewModel; for example, _Health set to
    /// 10 gives the model Health 10.
    /// </summary>
    [HideInInspector]
    [UFGroup("View Model Properties")]
    public int _Health;

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _Armor;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public int _Speed;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public int _Strength;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public bool _Invulnerability;

    public override Type ViewModelType
    {
        get { return typeof (StatBuffViewModel); }
    }

    public override bool IsMultiInstance
    {
        get { return true; }
    }

    public StatBuffViewModel StatBuff
    {
        get { return (StatBuffViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// Empty by default; it receives the new value only if _BindHealth was set when Bind ran.
    /// </summary>
    public virtual void HealthChanged(int value)
    {
    }

    public virtual void ArmorChanged(int value)
    {
    }

    public virtual void SpeedChanged(int value)
    {
    }

    public virtual void StrengthChanged(int value)
    {
    }

    public virtual void InvulnerabilityChanged(bool value)
    {
    }

    public override void Bind()
    {
        // Base binding runs first, then one subscription per set flag; stats with unset flags get
        // no change callbacks.
        base.Bind();
        if (_BindHealth) this.BindProperty(() => StatBuff._HealthProperty, HealthChanged);
        if (_BindArmor) this.BindProperty(() => StatBuff._ArmorProperty, ArmorChanged);
        if (_BindSpeed) this.BindProperty(() => StatBuff._SpeedProperty, SpeedChanged);
        if (_BindStrength) this.BindProperty(() => StatBuff._StrengthProperty, StrengthChanged);
        if (_BindInvulnerability)
            this.BindProperty(() => StatBuff._InvulnerabilityProperty, InvulnerabilityChanged);
    }

    public override ViewModel CreateModel()
    {
        // The model is requested through the StatBuffController resolved from the game container.
        return RequestViewModel(GameManager.Container.Resolve<StatBuffController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        // Base initialization runs first, then the inspector values are written over the model's
        // stats.
        base.InitializeViewModel(viewModel);
        var model = (StatBuffViewModel) viewModel;
        model.Health = _Health;
        model.Armor = _Armor;
        model.Speed = _Speed;
        model.Strength = _Strength;
        model.Invulnerability = _Invulnerability;
    }
}
