using System;

namespace SellaTix
{
    /// <summary>
    /// Watches a group of selectables and reports their selection changes.
    /// </summary>
    public interface ISelector
    {
        event Action<ISelectable> EventSelection;
    }
}
