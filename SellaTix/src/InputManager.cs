/*
 * Routes input to receivers registered in lists and keeps temporary action locks. Every physics
 * step it opens the quit dialog on Escape and sends the directional axes as a Look vector to
 * right-analog receivers; Update repeats this while time is paused. As NGUI's fall-through object
 * it gets unhandled presses and selections: a release advances active text and sends the cursor
 * point to touch receivers, and a selection restores the last selected UI element. Setting
 * SelectedPlayer moves the touch connection from the old player to the new one, adding a
 * PlayerTouch if needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoSingleton<InputManager>
{
    /// <summary>
    /// These names must exist as axes or buttons in Unity's input settings, or Input.GetAxis
    /// throws.
    /// </summary>
    const string AXIS_MOVE_X = "Joy1AnalogLX";
    const string AXIS_MOVE_Y = "Joy1AnalogLY";
    const string AXIS_CURSOR_X = "Joy1AnalogRX";
    const string AXIS_CURSOR_Y = "Joy1AnalogRY";
    const string AXIS_ALT_X = "Joy1DirX";
    const string AXIS_ALT_Y = "Joy1DirY";
    const string AXIS_TRIGGERS = "Joy1Triggers";
    const string BUTTON_CONFIRM = "Joy1ButtonA";
    const string BUTTON_CANCEL = "Joy1ButtonB";
    const string BUTTON_ATTACK = "Joy1ButtonX";
    const string BUTTON_ITEM = "Joy1ButtonY";
    const string BUTTON_NEXT = "Joy1ButtonR";
    const string BUTTON_PREV = "Joy1ButtonL";
    const string BUTTON_OPTION = "Joy1ButtonBack";
    const string BUTTON_PAUSE = "Joy1ButtonStart";

    public bool ItemLock;
    public bool CastLock;
    public bool EditLock;
    public bool Override;
    /// <summary>
    /// Sent to touch receivers in place of the mouse position while Override is set.
    /// </summary>
    public Vector3 OverridePoint = Vector3.zero;

    public PlayerMenuHUD Menu;

    public PlayerView _SelectedPlayer;
    public TextSequence _ActiveText;

    /// <summary>
    /// Restores the lock values captured by the last TempLock(true); null when no temporary lock is
    /// active.
    /// </summary>
    protected Action _UndoTempLock;

    protected List<IButtonInput> _ButtonReceivers;
    protected List<ISquareInput> _AnalogLeftReceivers;
    protected List<ISquareInput> _AnalogRightReceivers;
    protected List<ISquareInput> _TouchReceivers;

    /// <summary>
    /// Last InputText state, used to act only on the press edge.
    /// </summary>
    protected bool _bText;
    // UI STUFF
    protected UISelectable _CachedSelection;
    protected ItemStackViewBase _SelectedItem;

    protected bool _ActionLock;

    public PlayerView SelectedPlayer
    {
        get { return _SelectedPlayer; }
        // SwitchPlayer runs before the field changes because it reads the old player to disconnect
        // it.
        set
        {
            SwitchPlayer(value);
            _SelectedPlayer = value;
        }
    }

    public ItemStackViewBase SelectedItem
    {
        get
        { return _SelectedItem; }

        // Only the previous item is deselected; marking the new one selected is left to the
        // caller.
        set
        {
            if (null != _SelectedItem)
            { _SelectedItem.ItemStack.IsSelected = false; }
            _SelectedItem = value;
        }
    }

    public bool ActionLock
    {
        get
        { return _ActionLock; }
        // Keeps the HUD's lock indicator in step when a HUD exists.
        set
        {
            if (null != PlayerHUD.Singleton)
            { PlayerHUD.Singleton.DisplayActionLock(value); }

            _ActionLock = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // NGUI sends events no widget handled to this object, which is how OnPress and OnSelect
        // get called.
        UICamera.fallThrough = gameObject;

        _ButtonReceivers = new List<IButtonInput>();
        _AnalogLeftReceivers = new List<ISquareInput>();
        _AnalogRightReceivers = new List<ISquareInput>();
        _TouchReceivers = new List<ISquareInput>();

        // Remembers the latest UI selection so OnSelect can restore it.
        UISelectable.GlobalEventSelect += OnSelection;
    }

    void FixedUpdate()
    {
        ProcessInputs();
    }

    void Update()
    {
        // FixedUpdate does not run while timeScale is zero, so Update takes over input then.
        if (Time.timeScale == 0)
        { ProcessInputs(); }
    }

    void OnApplicationFocus(bool focus)
    {
    }

    void ProcessInputs()
    {
        // GetKey is true every frame the key is held, so the dialog is requested repeatedly until
        // release.
        if (Input.GetKey(KeyCode.Escape))
        {
            GameHUD.Singleton.OpenQuitDialog();
        }

        // FIGHTING INPUT
        Vector2 delta = new Vector2(Input.GetAxis(AXIS_ALT_X), -Input.GetAxis(AXIS_ALT_Y));
                
        foreach (var receiver in _AnalogRightReceivers)
        {
            receiver.SetAxes(InputCode.Look, delta);
        }
    }

    protected void OnPress(bool pressed)
    {
        // Acts on release only; the press itself is ignored.
        if (pressed)
            return;

        if (null != _ActiveText)
        {
            _ActiveText.Next();
        }

        Vector3 cursPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Flattened to z 0 so receivers get a point on the 2D play plane.
        cursPos.z = 0f;

        var cursor = Override ? OverridePoint : cursPos;
        foreach (var receiver in _TouchReceivers)
        { receiver.SetAxes(InputCode.Cursor, cursor); }
    }

    protected void OnSelect(bool selected)
    {
        // When the fall-through object takes selection, focus goes back to the last selected UI
        // element.
        if (selected && null != _CachedSelection)
        { _CachedSelection.ForceSelect(); }
    }

    protected void InputText(bool pressed)
    {
        // With pressed held across calls, _bText stays true, so text advances once per press.
        if (pressed && !_bText && null != _ActiveText)
        { _ActiveText.Next(); }

        _bText = pressed;
    }

    protected void OnSelection(object sender, EventArgs e)
    {
        _CachedSelection = (UISelectable)sender;
    }

    /// <summary>
    /// Fakes NGUI touch 1 on go and lets UICamera process it; same also marks go as the last
    /// touched object.
    /// </summary>
    public static void SimulateTouch(GameObject go, bool down, bool up, Vector2 delta, bool same)
    {
        UICamera.currentTouchID = 1;
        UICamera.currentTouch = UICamera.GetTouch(1, true);
        UICamera.currentTouch.current = go;
        if (same) { UICamera.currentTouch.last = go; }
        UICamera.currentTouch.delta = delta;
        UICamera.mainCamera.GetComponent<UICamera>().ProcessTouch(down, up);
    }

    public void TempLock(bool active)
    {
        if (active)
        {
            // Snapshots the current locks; a second TempLock(true) before release snapshots the
            // already locked values.
            var action = ActionLock;
            var item = ItemLock;
            var cast = CastLock;

            _UndoTempLock = delegate
            {
                ActionLock = action;
                ItemLock = item;
                CastLock = cast;
            };

            ActionLock = true;
            ItemLock = true;
            CastLock = true;
        }
        else
        {
            if (null != _UndoTempLock)
            { _UndoTempLock(); }
            // Cleared so a second release without a new lock does nothing.
            _UndoTempLock = null;
        }
    }

    protected void SwitchPlayer(PlayerView player)
    {
        if (null != _SelectedPlayer)
        {
            var touch = _SelectedPlayer.GetComponent<PlayerTouch>();
            if (null != touch)
            {
                Disconnect(touch);
            }
        }

        if (null != player)
        {
            var touch = player.GetComponent<PlayerTouch>();
            if (null != touch)
            {
                ConnectTouch(touch);
            }
            else
            {
                // Players without a PlayerTouch get one so they can receive touch input.
                ConnectTouch(player.gameObject.AddComponent<PlayerTouch>());
            }
        }
    }

    /// <summary>
    /// Removes the receiver from every list matching the interfaces it implements.
    /// </summary>
    public void Disconnect(object receiver)
    {
        var button = receiver as IButtonInput;
        var square = receiver as ISquareInput;

        if (null != button)
        { _ButtonReceivers.Remove(button); }

        if (null != square)
        {
            _AnalogLeftReceivers.Remove(square);
            _AnalogRightReceivers.Remove(square);
            _TouchReceivers.Remove(square);
        }
    }

    public void ConnectButtons(object receiver)
    {
        var button = receiver as IButtonInput;

        // Duplicate registrations are ignored, so a receiver gets each event only once.
        if (null != button && !_ButtonReceivers.Contains(button))
        { _ButtonReceivers.Add(button); }
    }

    public void ConnectAnalogL(object receiver)
    {
        var square = receiver as ISquareInput;

        if (!_AnalogLeftReceivers.Contains(square))
        { _AnalogLeftReceivers.Add(square); }
    }

    public void ConnectAnalogR(object receiver)
    {
        var square = receiver as ISquareInput;

        if (!_AnalogRightReceivers.Contains(square))
        { _AnalogRightReceivers.Add(square); }
    }

    public void ConnectTouch(object receiver)
    {
        var square = receiver as ISquareInput;

        if (!_TouchReceivers.Contains(square))
        { _TouchReceivers.Add(square); }
    }
}
