/*
 * Drives the player's heads-up display. Its base-class overrides for state, health and the auto
 * toggles update the health bar, label and button colours. Callers can also point arrows at
 * targets, play the wipe tweens and switch the input blockers. Bind runs Init, which publishes the
 * static Singleton and records the arrows' home parent, and OnDestroy clears Singleton again.
 */
using System;
using UnityEngine;


public class PlayerHUD : PlayerViewBase
{
    [SerializeField]
    protected UIProgressBar _HealthBar;
    [SerializeField]
    protected UILabel _HealthLabel;
    [SerializeField]
    protected UISprite _AutoAttackButton;
    [SerializeField]
    protected UISprite _AutoPotionButton;

    [SerializeField]
    protected GameObject _LockIndicator;

    [SerializeField]
    protected GameObject _PanelBlocker;
    [SerializeField]
    protected GameObject _TabBlocker;
    [SerializeField]
    protected GameObject _HandleBlocker;

    [SerializeField]
    protected UITweener[] _HUDWipes;

    [SerializeField]
    protected Transform _IndicatorLeft;
    [SerializeField]
    protected Transform _IndicatorRight;
    [SerializeField]
    protected Transform _IndicatorUp;
    [SerializeField]
    protected Transform _IndicatorDown;
    protected Transform _IndicatorParent;

    /// <summary>
    /// Set by Init and cleared in OnDestroy, so Singleton is null until Bind has run.
    /// </summary>
    private static PlayerHUD _Instance;

    public event EventHandler EventAutoAttack;
    public event EventHandler EventAutoPotion;

    public override void Bind()
    {
        base.Bind();
        Init();
    }

    public static PlayerHUD Singleton { get { return _Instance; } }

    /// <summary>
    /// The blocker objects' active state is the flag itself, so these report what BlockTabs or
    /// BlockPanels last set, or the scene's starting state.
    /// </summary>
    public bool TabsBlocked { get { return _TabBlocker.activeSelf; } }
    public bool PanelsBlocked { get { return _PanelBlocker.activeSelf; } }

    public override void StateChanged(States value)
    {
        switch (value)
        {
            // Death only adds the panel blocker, and the base handler still runs for every state
            // afterwards.
            case States.Dead:
                {
                    BlockPanels(true);
                    break;
                }
        }

        base.StateChanged(value);
    }

    public override void CurrentHealthChanged(int value)
    {
        base.CurrentHealthChanged(value);

        // Fraction for the bar, e.g. 30 of 120 health gives 0.25, and the label reads "30 / 120",
        // with group separators for larger numbers.
        _HealthBar.value = (float) Player.CurrentHealth / (float) Player.Health;
        _HealthLabel.text = string.Format("{0:N0} / {1:N0}", Player.CurrentHealth, Player.Health);
    }

    public override void HealthChanged(int value)
    {
        base.HealthChanged(value);
        // Reuses the current-health path so the bar and label are recomputed against the new
        // maximum; this override ignores value and reads Player directly.
        CurrentHealthChanged(value);
    }

    public override void AutoAttackChanged(bool value)
    {
        // White means on and gray means off, and the event carries no arguments, so listeners must
        // read Player.AutoAttack themselves.
        _AutoAttackButton.color = value ? Color.white : Color.gray;
        base.AutoAttackChanged(value);

        if (EventAutoAttack != null)
            EventAutoAttack(this, EventArgs.Empty);
    }

    public override void AutoPotionChanged(bool value)
    {
        _AutoPotionButton.color = value ? Color.white : Color.gray;
        base.AutoPotionChanged(value);

        if (EventAutoPotion != null)
            EventAutoPotion(this, EventArgs.Empty);
    }

    public override void OnDestroy()
    {
        _Instance = null;
        
        base.OnDestroy();
    }

    protected void Init()
    {
        _Instance = this;

        // The null-target branch of Indicate moves all four arrows back under this parent.
        _IndicatorParent = _IndicatorDown.parent;
    }

    public void ToggleAutoAttack()
    {
        Player.AutoAttack = !Player.AutoAttack;
    }

    public void ToggleAutoPotion()
    {
        Player.AutoPotion = !Player.AutoPotion;
    }

    /// <summary>
    /// Hides every arrow first so at most one is shown, then picks the arrow for dir, defaulting to
    /// Down. With reparent, the arrow follows the target until a call with a null target puts it
    /// back.
    /// </summary>
    public void Indicate(Transform xform, ArrowDirection dir = ArrowDirection.Down, bool reparent = false)
    {
        _IndicatorLeft.gameObject.SetActive(false);
        _IndicatorRight.gameObject.SetActive(false);
        _IndicatorUp.gameObject.SetActive(false);
        _IndicatorDown.gameObject.SetActive(false);

        Transform indicator = _IndicatorDown;
        switch (dir)
        {
            case ArrowDirection.Left:
                indicator = _IndicatorLeft;
                break;

            case ArrowDirection.Right:
                indicator = _IndicatorRight;
                break;

            case ArrowDirection.Up:
                indicator = _IndicatorUp;
                break;

            case ArrowDirection.Down:
                indicator = _IndicatorDown;
                break;
        }

        // A null target leaves all arrows hidden and returns them to their home parent.
        if (null == xform)
        {
            _IndicatorLeft.parent = _IndicatorParent;
            _IndicatorRight.parent = _IndicatorParent;
            _IndicatorUp.parent = _IndicatorParent;
            _IndicatorDown.parent = _IndicatorParent;
            return;
        }

        // Without reparent, the arrow is only placed at the target's current position.
        if (reparent)
        {
            indicator.parent = xform;
        }

        indicator.position = xform.position;
        indicator.gameObject.SetActive(true);
    }

    
    /// <summary>
    /// Restarts each tween at 0 and plays it forward, so the wipe runs in full even if interrupted
    /// mid-tween; objects are activated first so their tweens can update.
    /// </summary>
    public void WipeIn()
    {
        foreach (UITweener t in _HUDWipes)
        {
            t.gameObject.SetActive(true);
            t.tweenFactor = 0f;
            t.PlayForward();
        }
    }

    /// <summary>
    /// Mirror of WipeIn, starting each tween at 1 and playing it in reverse.
    /// </summary>
    public void WipeOut()
    {
        foreach (UITweener t in _HUDWipes)
        {
            t.gameObject.SetActive(true);
            t.tweenFactor = 1f;
            t.PlayReverse();
        }
    }

    public void BlockHandle(bool active)
    {
        _HandleBlocker.SetActive(active);
    }

    public void BlockTabs(bool active)
    {
        _TabBlocker.SetActive(active);
    }

    public void BlockPanels(bool active)
    {
        _PanelBlocker.SetActive(active);
    }

    /// <summary>
    /// Passing true disables the button's 2D collider, so it stops taking clicks but stays visible.
    /// </summary>
    public void BlockAutoAttack(bool active)
    {
        _AutoAttackButton.GetComponent<Collider2D>().enabled = !active;
    }

    public void BlockAutoPotion(bool active)
    {
        _AutoPotionButton.GetComponent<Collider2D>().enabled = !active;
    }

    /// <summary>
    /// These three methods share the right arrow, so showing one moves it off the others, and
    /// passing false still moves it before hiding it.
    /// </summary>
    public void IndicateAutoAttack(bool active)
    {
        _IndicatorRight.position = _AutoAttackButton.transform.position;
        _IndicatorRight.gameObject.SetActive(active);
    }

    public void IndicateAutoPotion(bool active)
    {
        _IndicatorRight.position = _AutoPotionButton.transform.position;
        _IndicatorRight.gameObject.SetActive(active);
    }

    public void IndicateActionLock(bool active)
    {
        _IndicatorRight.position = _LockIndicator.transform.position;
        _IndicatorRight.gameObject.SetActive(active);
    }

    /// <summary>
    /// Shows or hides the lock object that IndicateActionLock uses as its arrow target.
    /// </summary>
    public void DisplayActionLock(bool active)
    {
        _LockIndicator.SetActive(active);
    }
}
