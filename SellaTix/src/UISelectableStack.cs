/*
 * Moves an item stack's selectable between two navigation groups. It uses the initial group while
 * the menu is expanded or the stack is unfavorited, and _AltGroup when the menu is collapsed and
 * the stack is favorited. The group is recomputed at Start and whenever the favorite index or the
 * menu state changes.
 */
using UnityEngine;

public class UISelectableStack : UISelectable
{
    [SerializeField]
    protected int _AltGroup;
    protected int _InitialGroup;

    [SerializeField]
    protected PlayerMenuHUD _Menu;

    protected ItemStackGUI _Stack;

    protected virtual void Start()
    {
        _Stack = GetComponent<ItemStackGUI>();
        _Stack.ItemStack._FavoriteIndexProperty.PropertyChanged += OnFavoriteChanged;

        // Captured before RefreshGroup can change the group.
        _InitialGroup = UIGroup;

        // Found among the parents here, replacing any serialized value.
        _Menu = NGUITools.FindInParents<PlayerMenuHUD>(gameObject);
        _Menu.EventExpand += OnMenuState;
        _Menu.EventCollapse += OnMenuState;

        RefreshGroup();
    }

    protected virtual void RefreshGroup()
    {
        UIGroup = _Menu.Expanded ? _InitialGroup : _Stack.ItemStack.FavoriteIndex < 0 ? _InitialGroup : _AltGroup;
    }

    protected void OnMenuState(object sender, System.EventArgs e)
    {
        RefreshGroup();
    }

    protected void OnFavoriteChanged(object value)
    {
        RefreshGroup();
    }
}
