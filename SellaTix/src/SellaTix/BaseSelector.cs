using System;
using System.Collections.Generic;

namespace SellaTix
{
    /// <summary>
    /// The default selector class. It does nothing extra.
    /// See <see cref="RadioSelector"/> for a radio button selector.
    /// </summary>
    /// <remarks>
    /// 'Observables' automatically manage their selectable list, so manually
    /// unsubscribing itms is not explicitly neccessary.
    /// </remarks>
    public class BaseSelector : ISelector
    {
        public event Action<ISelectable> EventSelection;

        public BaseSelector(IEnumerable<ISelectable> group)
        {
            // The group is copied, so later changes to the source sequence are not observed.
            Group = new ObservableList<ISelectable>(group);

            Group.EventAdd += Subscribe;
            Group.EventRemove += Unsubscribe;
            Group.EventClear += OnClear;

            foreach (ISelectable item in Group)
            {
                Subscribe(item);
            }
        }
        public ObservableList<ISelectable> Group { get; protected set; }

        void Subscribe(ISelectable item)
        {
            // Handlers are added without removal first; adding the same item twice makes it notify
            // twice.
            item.EventSelect += OnItemSelect;
            item.EventDeselect += OnItemDeselect;
        }
        void Unsubscribe(ISelectable item)
        {
            item.EventSelect -= OnItemSelect;
            item.EventDeselect -= OnItemDeselect;
        }
        void OnClear()
        {
            // Runs before the list is emptied, since Clear raises EventClear first, so the items
            // are still there to unsubscribe.
            foreach (ISelectable item in Group)
            {
                Unsubscribe(item);
            }
        }

        protected virtual void OnItemSelect(ISelectable item)
        {
            if (null != EventSelection) EventSelection(item);
        }
        /// <summary>
        /// Selection and deselection raise the same event; listeners must check the item's state to
        /// tell them apart.
        /// </summary>
        protected virtual void OnItemDeselect(ISelectable item)
        {
            if (null != EventSelection) EventSelection(item);
        }
    }
}
