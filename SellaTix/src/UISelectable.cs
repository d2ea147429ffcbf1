/*
 * Adds keyboard navigation, cursor placement and group bookkeeping on top of NGUI widgets. Each
 * instance registers in a static dictionary of groups, keyed by UIGroup, on Awake and leaves it on
 * destroy. Selecting an instance makes its group current and bookmarks it as that group's last
 * selection. An arrow key picks the nearest active, enabled member of the same group in that
 * direction and force-selects it. Static events report selection, click, creation and destruction,
 * which UISelectableScroll uses to track its children, and the shared Cursor sprite is moved onto
 * whichever instance is selected.
 */
using SellaTix;
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

public class UISelectable : BaseUISelectable
{
    /// <summary>
    /// Static events are shared by all instances and are raised with the instance as sender.
    /// </summary>
    public static event EventHandler GlobalEventSelect;
    public static event EventHandler GlobalEventClick;
    public static event EventHandler GlobalEventCreate;
    public static event EventHandler GlobalEventDestroy;

    /// <summary>
    /// Group of the most recently selected instance; set in SetState and reassigned in OnDestroy.
    /// </summary>
    public static int CurrentGroup;
    public static Dictionary<int, List<UISelectable>> AllGroups = new Dictionary<int, List<UISelectable>>();
    /// <summary>
    /// Last selected instance in each group.
    /// </summary>
    public static Dictionary<int, UISelectable> Bookmarks = new Dictionary<int, UISelectable>();
    /// <summary>
    /// A single cursor sprite moved between selected instances; while it is null, the cursor
    /// handling is skipped.
    /// </summary>
    public static UISprite Cursor;

    /// <summary>
    /// When set, the instance selects itself every time it is enabled.
    /// </summary>
    [SerializeField]
    protected bool _SelectOnEnable;
    /// <summary>
    /// When set, the cursor still moves here but is hidden, with its components disabled.
    /// </summary>
    [SerializeField]
    protected bool _HideCursor;
    [SerializeField]
    protected int _UIGroup;

    protected UIWidget _Widget;
    protected Transform _Self;

    public int UIGroup
    {
        get
        {
            return _UIGroup;
        }
        set
        {
            // Moves the instance from the old group list to the new one; assigning the current
            // value does nothing.
            if (value != _UIGroup)
            {
                if (AllGroups.ContainsKey(_UIGroup))
                {
                    AllGroups[_UIGroup].Remove(this);
                }
                if (AllGroups.ContainsKey(value))
                {
                    AllGroups[value].Add(this);
                }
                else
                {
                    // A group's list is created when its first member joins.
                    AllGroups[value] = new List<UISelectable>() { this };
                }
                // keep bookmark for current group consitent
                if (Bookmarks.ContainsKey(_UIGroup) && Bookmarks[_UIGroup] == this)
                    Bookmarks[_UIGroup] = AllGroups[_UIGroup].FirstOrDefault();
                // Assigned last, because the lines above still need the old key.
                _UIGroup = value;
            }
        }
    }

    /// <summary>
    /// Builds a new flat list of every registered instance, group by group in dictionary order;
    /// changing that list does not touch the groups.
    /// </summary>
    public static List<UISelectable> AllInstances
    {
        get
        {
            var allInstances = new List<UISelectable>();
            foreach (var group in AllGroups.Values)
                allInstances = allInstances.Concat(group).ToList();
            return allInstances.ToList();
        }
    }
    protected virtual void Awake()
    {
        _Self = transform;
        _Widget = GetComponent<UIWidget>();

        // Registers under the serialized group value in the same way as the setter's add step.
        if (AllGroups.ContainsKey(UIGroup))
        {
            AllGroups[UIGroup].Add(this);
        }
        else
        {
            AllGroups[UIGroup] = new List<UISelectable>() { this };
        }

        // Raised after registration, so listeners already find the instance in its group.
        if (null != GlobalEventCreate)
            GlobalEventCreate(this, EventArgs.Empty);
    }

    protected virtual void OnDestroy()
    {
        if (AllGroups.ContainsKey(_UIGroup))
        {
            AllGroups[_UIGroup].Remove(this);
            // An empty group is removed, so its key no longer appears among the groups.
            if (AllGroups[_UIGroup].Count < 1)
            {
                AllGroups.Remove(_UIGroup);
            }
        }

        // If this was the last member of the current group, CurrentGroup falls to the first
        // remaining key, or 0 when no groups are left.
        if (!AllGroups.ContainsKey(_UIGroup) && CurrentGroup == _UIGroup)
        {
            CurrentGroup = AllGroups.Keys.FirstOrDefault();
        }

        // The cursor is moved under the HUD and hidden, so it is not destroyed along with this
        // object's transform.
        if (_IsSelected && null != Cursor && null != PlayerHUD.Singleton)
        {
            Cursor.transform.SetParent(PlayerHUD.Singleton.transform);
            Cursor.gameObject.SetActive(false);
        }

        if (null != GlobalEventDestroy)
            GlobalEventDestroy(this, EventArgs.Empty);
    }

    protected virtual void OnEnable()
    {
        if (_SelectOnEnable)
        {
            Select();
        }
    }

    protected virtual void OnSelect(bool selected)
    {
        // NGUI sends OnSelect; routing it through SetState shares the same path that ForceSelect
        // uses for inactive objects.
        SetState(selected);
    }

    public override void SetState(bool selected)
    {
        base.SetState(selected);

        if (selected)
        {
            // Only selection updates the current group and the bookmark; deselection leaves both
            // unchanged.
            CurrentGroup = UIGroup;
            Bookmarks[UIGroup] = this;
            if (null != GlobalEventSelect)
                GlobalEventSelect(this, EventArgs.Empty);
        }
    }

    protected virtual void OnClick()
    {
        if (null != GlobalEventClick)
        {
            GlobalEventClick(this, EventArgs.Empty);
        }
    }

    protected override void RefreshSelected()
    {
        // There is nothing to place unless this instance is selected and a cursor exists.
        if (!_IsSelected || null == Cursor)
        {
            return;
        }

        Cursor.gameObject.SetActive(!_HideCursor);

        // Every MonoBehaviour on the cursor follows the hide flag as well.
        MonoBehaviour[] comps = Cursor.GetComponents<MonoBehaviour>();
        foreach (MonoBehaviour comp in comps)
        {
            comp.enabled = !_HideCursor;
        }

        // The cursor is centered on this widget, sized to match it and drawn 10 depth above it,
        // e.g. a widget at depth 5 puts the cursor at depth 15.
        Cursor.transform.SetParent(_Self);
        Cursor.transform.localPosition = Vector3.zero;
        Cursor.SetDimensions(_Widget.width, _Widget.height);
        Cursor.depth = _Widget.depth + 10;

        // Lets NGUI's widgets under the cursor pick up the new parent.
        NGUITools.MarkParentAsChanged(Cursor.gameObject);
    }

    public virtual void ForceSelect()
    {
        // Setting selectedObject lets NGUI send OnSelect to an active object; an inactive object
        // gets no message, so its state is set directly.
        UICamera.selectedObject = gameObject;
        if (!gameObject.activeInHierarchy)
        {
            // Use if object not active.
            SetState(true);
        }
    }

    protected virtual void OnKey(KeyCode key)
    {
        // An inactive instance ignores keys.
        if (!NGUITools.GetActive(this))
        {
            return;
        }

        UISelectable sel = null;

        // Any key other than the four arrows leaves sel null, so nothing happens.
        switch (key)
        {
            case KeyCode.LeftArrow:
                sel = GetAdjacent(Vector3.left);
                break;
            case KeyCode.RightArrow:
                sel = GetAdjacent(Vector3.right);
                break;
            case KeyCode.UpArrow:
                sel = GetAdjacent(Vector3.up);
                break;
            case KeyCode.DownArrow:
                sel = GetAdjacent(Vector3.down);
                break;
        }

        if (null != sel)
        {
            sel.ForceSelect();
        }
    }

    /// <summary>
    /// Candidates are active members of the same group that are not disabled buttons, with a
    /// direction-to-offset dot product of at least 0.1 (within about 84 degrees). The nearest
    /// near-exactly aligned member wins; without one, the nearest candidate of any angle wins.
    /// Returns null when no member qualifies.
    /// </summary>
    public UISelectable GetAdjacent(Vector3 direction)
    {
        UISelectable other = null;

        Vector3 mathCenter = GetCenter();

        List<UISelectable> group = AllGroups[UIGroup];

        Dictionary<UISelectable, Vector3> candidates = new Dictionary<UISelectable, Vector3>();
        List<UISelectable> exactMatches = new List<UISelectable>();

        for (int i = 0; i < group.Count; i++)
        {
            UISelectable sel = group[i];

            if (sel == this || !NGUITools.GetActive(sel))
                continue;

            UIButton button = sel.GetComponent<UIButton>();
            if (null != button && !button.isEnabled)
            {
                continue;
            }

            Vector3 delta = sel.GetCenter() - mathCenter;

            // Despite the name, this is the cosine of the angle: 1 straight ahead and 0 at right
            // angles. With direction right, an offset of (3,4) gives 0.6 and is kept, while (-1,0)
            // gives -1 and is skipped.
            float angle = Vector3.Dot(direction, delta.normalized);
            if (angle < 0.1f)
            {
                continue;
            }

            //Find and store exact matches
            if (Mathf.Approximately(angle, 1f))
            {
                exactMatches.Add(sel);
            }

            candidates.Add(sel, delta);
        }

        if (candidates.Count < 1)
        {
            return null;
        }

        if (exactMatches.Count > 0)
        {
            //We have exact matches, so find out who is mathiest
            other = exactMatches[0];
            // Distances are compared as squared magnitudes, which keeps the same order without a
            // square root.
            float smallestExact = candidates[other].sqrMagnitude;

            foreach (UISelectable match in exactMatches)
            {
                float notSoSmall = candidates[match].sqrMagnitude;
                if (notSoSmall < smallestExact)
                {
                    smallestExact = notSoSmall;
                    other = match;
                }
            }

            return other;
        }

        // With no exact match the angle no longer matters, e.g. a member 2 units away at 60
        // degrees beats one 5 units away at 10 degrees.
        other = candidates.Keys.First();
        float smallest = candidates[other].sqrMagnitude;

        //No exact matches, so find the closes one
        foreach (KeyValuePair<UISelectable, Vector3> kvp in candidates)
        {
            float small = kvp.Value.sqrMagnitude;
            if (small < smallest)
            {
                smallest = small;
                other = kvp.Key;
            }
        }

        return other;
    }

    public Vector3 GetCenter()
    {
        // Corners 0 and 2 are opposite corners (bottom-left and top-right in NGUI's order), so
        // their midpoint is the widget's world-space center.
        Vector3[] wc = _Widget.worldCorners;
        return (wc[0] + wc[2]) * 0.5f;
    }
}
