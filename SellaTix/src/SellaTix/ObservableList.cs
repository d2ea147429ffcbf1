using System;
using System.Collections;
using System.Collections.Generic;

namespace SellaTix
{
    /// <summary>
    /// Wraps a list with generic events to respond to mutation.
    /// </summary>
    public class ObservableList<T> : IEnumerable, ICollection<T>
    {
        List<T> _List;

        /// <summary>
        /// Occurs when a new item is requested to be added to
        /// the list. The argument will be the entity being
        /// passed to the list container.
        /// </summary>
        public event Action<T> EventAdd;
        /// <summary>
        /// Occurs when an already existing item is requested to be removed.
        /// The event handler argument is the entity to be removed.
        /// </summary>
        public event Action<T> EventRemove;
        /// <summary>
        /// Occurs when all items are about to be removed from the list.
        /// </summary>
        public event Action EventClear;

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return _List.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _List.GetEnumerator();
        }

        public ObservableList()
        {
            _List = new List<T>();
        }
        public ObservableList(IEnumerable<T> members)
        {
            _List = new List<T>(members);
        }

        #region Implementing ICollection<T>

        public int Count
        {
            get
            {
                return _List.Count;
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        public void Add(T item)
        {
            // Duplicates are allowed, and EventAdd fires after the item is already in the list.
            _List.Add(item);
            if (null != EventAdd)
            {
                EventAdd(item);
            }
        }
        public bool Contains(T item)
        {
            return _List.Contains(item);
        }
        public void CopyTo(T[] array, int arrayIndex)
        {
            _List.CopyTo(array, arrayIndex);
        }
        public bool Remove(T item)
        {
            // EventRemove fires only when an item was actually removed; Remove takes out only the
            // first match.
            bool result = _List.Remove(item);
            if (result && null != EventRemove)
            {
                EventRemove(item);
            }
            return result;
        }
        public void Clear()
        {
            if (null != EventClear)
            {
                EventClear();
            }
            _List.Clear();
        }
        #endregion

        public T this[int index]
        {
            get
            {
                return _List[index];
            }
            // Setting by index is a removal of the replaced item and an addition of the new one.
            set
            {
                T old = _List[index];
                _List[index] = value;
                if (null != EventRemove)
                {
                    EventRemove(old);
                }
                if (null != EventAdd)
                {
                    EventAdd(value);
                }
            }
        }
    }
}
