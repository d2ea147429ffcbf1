// Stand-in for the uFrame MVVM framework: view models, observable properties and collections.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public abstract class ViewModel
{
}

/// <summary>An observable property: setting a different value notifies synchronously, with LastValue holding the previous one.</summary>
public class P<T>
{
    private T _value;
    private Action<T> _changed;

    /// <summary>Raised with the new value after each real change.</summary>
    public event Action<object> PropertyChanged;

    public T LastValue { get; private set; }

    public T Value
    {
        get { return _value; }
        set
        {
            if (EqualityComparer<T>.Default.Equals(_value, value)) return;
            LastValue = _value;
            _value = value;
            if (_changed != null) _changed(value);
            if (PropertyChanged != null) PropertyChanged(value);
        }
    }

    /// <summary>Calls the handler on each later change; the returned action removes it.</summary>
    public Action Subscribe(Action<T> handler)
    {
        _changed += handler;
        return () => _changed -= handler;
    }
}

/// <summary>A list of models that reports each item added and removed (Clear reports every item).</summary>
public class ModelCollection<T> : Collection<T>
{
    public event Action<T> ItemAdded;
    public event Action<T> ItemRemoved;

    public List<T> Value
    {
        get { return new List<T>(this); }
        set
        {
            Clear();
            foreach (var item in value) Add(item);
        }
    }

    protected override void InsertItem(int index, T item)
    {
        base.InsertItem(index, item);
        if (ItemAdded != null) ItemAdded(item);
    }

    protected override void SetItem(int index, T item)
    {
        var old = this[index];
        base.SetItem(index, item);
        if (ItemRemoved != null) ItemRemoved(old);
        if (ItemAdded != null) ItemAdded(item);
    }

    protected override void RemoveItem(int index)
    {
        var item = this[index];
        base.RemoveItem(index);
        if (ItemRemoved != null) ItemRemoved(item);
    }

    protected override void ClearItems()
    {
        var items = new List<T>(this);
        base.ClearItems();
        if (ItemRemoved != null) foreach (var item in items) ItemRemoved(item);
    }
}
