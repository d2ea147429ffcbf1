using System;

namespace SellaTix
{
    /// <summary>
    /// An item that can be selected and deselected, raising an event for each.
    /// </summary>
    public interface ISelectable
    {
        bool IsSelected { get; }
        event Action<ISelectable> EventSelect;
        event Action<ISelectable> EventDeselect;
        void Select();
        void Deselect();
    }
}
