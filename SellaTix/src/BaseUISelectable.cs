/*
 * Holds a selected flag for a UI component and raises a select or deselect event whenever its
 * state is set. Select, Deselect and Toggle all go through SetState, and the IsSelected setter
 * calls RefreshSelected before any handler runs, so a subclass has already redrawn by the time
 * listeners are told.
 */
using System;
using UnityEngine;

public class BaseUISelectable : MonoBehaviour, SellaTix.ISelectable
{
    protected bool _IsSelected = false;

    public bool IsSelected
    {
        get 
        {
            return _IsSelected;
        }
        protected set
        {
            _IsSelected = value;
            RefreshSelected ();
        }
    }

    /// <summary>
    /// The event fires even when the state does not change, so calling Select twice notifies select
    /// handlers twice.
    /// </summary>
    public virtual void SetState (bool selected)
    {
        IsSelected = selected;

        if (selected && _EventSelect != null)
            _EventSelect (this);

        if (!selected && _EventDeselect != null)
            _EventDeselect (this);
    }

    // ISelectable implementation
    protected event Action<SellaTix.ISelectable> _EventSelect;

    public event Action<SellaTix.ISelectable> EventSelect
    {
        // Removing the handler before adding it keeps it registered at most once, so repeated
        // subscription still gives one call per event.
        add
        {
            _EventSelect -= value;
            _EventSelect += value;
        }
        remove
        {
            _EventSelect -= value;
        }
    }

    protected event Action<SellaTix.ISelectable> _EventDeselect;

    public event Action<SellaTix.ISelectable> EventDeselect
    {
        add
        {
            _EventDeselect -= value;
            _EventDeselect += value;
        }
        remove
        {
            _EventDeselect -= value;
        }
    }

    public virtual void Select ()
    {
        SetState (true);
    }

    public virtual void Deselect ()
    {
        SetState (false);
    }

    public virtual void Toggle ()
    {
        SetState (!IsSelected);
    }

    protected virtual void RefreshSelected () {}
}
