/*
 * Turns a scroll view into a selectable container whose child selectables form their own
 * navigation group. Clicking the container selects its first child and, at the end of that frame,
 * connects it to the InputManager. A later Cancel press then returns selection to the container
 * and disconnects it. A BaseSelector over the children scrolls the view whenever a child outside
 * the panel's vertical bounds becomes selected. Static create, destroy and click events keep the
 * child list current and let a click on a child pass selection to a configured target.
 */
using UnityEngine;
using System.Collections.Generic;
using SellaTix;
using System;
using System.Collections;

public class UISelectableScroll : UISelectable, IButtonInput
{
    [SerializeField]
    protected UIScrollView _Scroll;
    [SerializeField]
    protected UIPanel _Panel;

    /// <summary>
    /// UIGroup that the children use; created, destroyed and clicked selectables are matched
    /// against it.
    /// </summary>
    [SerializeField]
    protected int _ChildGroup;
    /// <summary>
    /// When set, clicking any child in _ChildGroup cancels and then selects this target.
    /// </summary>
    [SerializeField]
    protected BaseUISelectable _SelectOnChildClick;

    /// <summary>
    /// World-space y bounds of the panel, captured once in Awake.
    /// </summary>
    protected float _Top;
    protected float _Bottom;
    protected BaseSelector _Selector;
    /// <summary>
    /// Last Cancel state, so only a new press counts.
    /// </summary>
    protected bool _bButton;

    protected override void Awake()
    {
        base.Awake();

        // Corners 0 and 1 are bottom-left and top-left, giving the panel's world bottom and top.
        Vector3[] wc = _Panel.worldCorners;
        _Bottom = wc[0].y;
        _Top = wc[1].y;

        UISelectable[] selectables = GetComponentsInChildren<UISelectable>();
        List<UISelectable> children = new List<UISelectable>(selectables);
        // GetComponentsInChildren includes this object's own component, so it is removed from the
        // child list.
        children.Remove(this);
        _Selector = new BaseSelector(children.ToArray());
        _Selector.EventSelection += OnSelection;

        UISelectable.GlobalEventClick += OnSelectableClicked;
        UISelectable.GlobalEventCreate += OnSelectableCreated;
        UISelectable.GlobalEventDestroy += OnSelectableDestroyed;
    }

    protected override void OnClick()
    {
        // Entering the container selects its first child, if one exists.
        if (_Selector.Group.Count > 0)
        {
            _Selector.Group[0].Select();
        }

        // The input connection happens in SetInputState, at the end of the frame.
        GameManager.ActiveSceneManager.StartCoroutine(SetInputState(true));
        base.OnClick();
    }

    public void SetButton(InputCode code, bool pressed)
    {
        if (code == InputCode.Cancel)
        {
            InputButton(pressed);
        }
    }

    protected void InputButton(bool pressed)
    {
        // Only a new press cancels; holding Cancel down does not repeat the cancel.
        if (pressed && !_bButton)
        {
            DoCancel();
        }

        _bButton = pressed;
    }

    private void DoCancel()
    {
        GameManager.ActiveSceneManager.StartCoroutine(SetInputState(false));
        Select();
    }

    IEnumerator SetInputState(bool receive)
    {
        // The connect or disconnect takes effect at the end of the current frame.
        yield return new WaitForEndOfFrame();

        if (receive)
        {
            InputManager.Singleton.ConnectButtons(this);
        }
        else
        {
            InputManager.Singleton.Disconnect(this);
        }
    }

    protected void OnSelection(ISelectable item)
    {
        // Deselection events are ignored.
        if (!item.IsSelected) return;
        var component = item as Component;
        if (null != component)
        {
            float y = component.transform.position.y;

            // A negative offsetAbove means the child is below the bottom edge, e.g. bottom -2 and
            // y -2.5 give -0.5, so the view moves 0.5 upward.
            float offsetAbove = y - this._Bottom;
            float offsetBelow = y - this._Top;

            if (offsetAbove < 0)
            {
                this._Scroll.MoveAbsolute(Vector3.down * offsetAbove);
                this._Scroll.currentMomentum = Vector3.up * 0.03f;
            }

            // A positive offsetBelow means the child is above the top edge, e.g. top 3 and y 3.4
            // give 0.4, so the view moves 0.4 downward.
            if (offsetBelow > 0)
            {
                this._Scroll.MoveAbsolute(Vector3.down * offsetBelow);
                this._Scroll.currentMomentum = Vector3.down * 0.03f;
            }
        }
    }

    protected void OnSelectableClicked(object sender, EventArgs e)
    {
        if (null != _SelectOnChildClick)
        {
            // Only UISelectable can raise these events, and it passes itself, so the cast holds.
            UISelectable selectable = (UISelectable)sender;
            if (selectable.UIGroup == _ChildGroup)
            {
                this.DoCancel();
                _SelectOnChildClick.Select();
            }
        }
    }

    protected void OnSelectableCreated(object sender, EventArgs e)
    {
        UISelectable selectable = (UISelectable)sender;
        // The Contains check keeps a child already collected in Awake from being added twice.
        if (selectable.UIGroup == _ChildGroup && !_Selector.Group.Contains(selectable))
        {
            _Selector.Group.Add(selectable);
        }
    }

    protected void OnSelectableDestroyed(object sender, EventArgs e)
    {
        UISelectable selectable = (UISelectable)sender;
        if (selectable.UIGroup == _ChildGroup)
        {
            _Selector.Group.Remove(selectable);
        }
    }
}
