// Stand-in for the uFrame MVVM framework: views, their property and collection bindings, and view components.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour bound to a view model. The model is made on first read (CreateModel) unless one is assigned;
/// Bind runs once, at Start, and again when a new model is assigned to a bound view.
/// </summary>
public abstract class ViewBase : MonoBehaviour
{
    /// <summary>Multi-instance views with a name share the model registered under it (made by the first such view).</summary>
    public string ResolveName;
    /// <summary>Runs InitializeViewModel on a shared named model this view did not make.</summary>
    public bool OverrideViewModel;

    private ViewModel _model;
    private bool _bound;
    private readonly List<Action> _unbinds = new List<Action>();
    private readonly List<IViewCollectionBinding> _pending = new List<IViewCollectionBinding>();
    private readonly ViewBinder _binder = new ViewBinder();

    public abstract Type ViewModelType { get; }

    public virtual bool IsMultiInstance
    {
        get { return true; }
    }

    public ViewModel ViewModelObject
    {
        get { return _model ?? (_model = CreateModel()); }
        set
        {
            if (value == null) return;
            _model = value;
            if (!_bound) return;
            Unbind();
            SetupBindings();
        }
    }

    public ViewBinder ViewBindings
    {
        get { return _binder; }
    }

    public abstract ViewModel CreateModel();

    public abstract void Bind();

    protected abstract void InitializeViewModel(ViewModel viewModel);

    /// <summary>
    /// A new model from the controller for multi-instance views; the registered one for single-instance views
    /// and for views with a ResolveName (made and registered by the first to ask).
    /// </summary>
    protected ViewModel RequestViewModel(Controller controller)
    {
        if (IsMultiInstance && string.IsNullOrEmpty(ResolveName)) return controller.Create(InitializeViewModel);
        var name = IsMultiInstance ? ResolveName : null;
        var viewModel = (ViewModel)GameManager.Container.Resolve(ViewModelType, name);
        if (viewModel == null)
        {
            viewModel = controller.Create(InitializeViewModel);
            GameManager.Container.RegisterInstance(ViewModelType, viewModel, name, false);
        }
        else if (OverrideViewModel && IsMultiInstance) InitializeViewModel(viewModel);
        return viewModel;
    }

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        if (!_bound) SetupBindings();
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }

    public virtual void OnDestroy()
    {
        Unbind();
    }

    private void SetupBindings()
    {
        _ = ViewModelObject;
        Bind();
        foreach (var binding in _pending) _unbinds.Add(binding.Bind());
        _pending.Clear();
        foreach (var component in GetComponents<ViewComponent>()) component.Bind(this);
        _bound = true;
    }

    private void Unbind()
    {
        foreach (var unbind in _unbinds) unbind();
        _unbinds.Clear();
        _bound = false;
    }

    public void ExecuteCommand(ICommand command)
    {
        ExecuteCommand(command, null);
    }

    public void ExecuteCommand(ICommand command, object argument)
    {
        if (command != null) command.Execute(argument);
    }

    /// <summary>The handler runs now with the current value, then on each change until unbound.</summary>
    public void BindProperty<T>(Func<P<T>> property, Action<T> changed)
    {
        var p = property();
        changed(p.Value);
        _unbinds.Add(p.Subscribe(changed));
    }

    /// <summary>Keeps one view per model of the collection; it starts once Bind has set its handlers.</summary>
    public ViewCollectionBinding<T> BindToViewCollection<T>(Func<ModelCollection<T>> collection, bool viewFirst)
    {
        var binding = new ViewCollectionBinding<T>(this, collection());
        if (viewFirst) binding.ViewFirst();
        _pending.Add(binding);
        return binding;
    }

    /// <summary>A view for the model from the Resources prefab named after it ("Weapon" for a WeaponViewModel), under this view.</summary>
    public ViewBase InstantiateView(ViewModel viewModel)
    {
        if (viewModel == null) return null;
        var name = viewModel.GetType().Name;
        if (name.EndsWith("ViewModel")) name = name.Substring(0, name.Length - "ViewModel".Length);
        return InstantiateView(Resources.Load<GameObject>(name), viewModel);
    }

    public ViewBase InstantiateView(GameObject prefab, ViewModel viewModel)
    {
        return prefab == null ? null : Spawn(prefab, transform, viewModel, null);
    }

    /// <summary>Clones the prefab under the parent, hands it the model (if any) and returns the view for that model.</summary>
    internal static ViewBase Spawn(GameObject prefab, Transform parent, ViewModel viewModel, Vector3? position)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.transform.parent = parent;
        if (position.HasValue) go.transform.position = position.Value;
        ViewBase view = null;
        foreach (var candidate in go.GetComponents<ViewBase>())
        {
            if (viewModel == null || candidate.ViewModelType == viewModel.GetType()) { view = candidate; break; }
            if (view == null && candidate.ViewModelType.IsInstanceOfType(viewModel)) view = candidate;
        }
        if (view != null && viewModel != null) view.ViewModelObject = viewModel;
        return view;
    }
}

/// <summary>The type of ViewBase.ViewBindings: the binding calls with the view passed explicitly.</summary>
public class ViewBinder
{
    public void BindProperty<T>(ViewBase view, Func<P<T>> property, Action<T> changed)
    {
        view.BindProperty(property, changed);
    }

    public ViewCollectionBinding<T> BindToViewCollection<T>(ViewBase view, Func<ModelCollection<T>> collection, bool viewFirst)
    {
        return view.BindToViewCollection(collection, viewFirst);
    }
}

public interface IViewCollectionBinding
{
    /// <summary>Starts the binding; the returned action stops it.</summary>
    Action Bind();
}

/// <summary>Creates a view (create handler, else InstantiateView) for each model added, and reports views added and removed.</summary>
public class ViewCollectionBinding<T> : IViewCollectionBinding
{
    private readonly ViewBase _view;
    private readonly ModelCollection<T> _collection;
    private readonly Dictionary<object, ViewBase> _views = new Dictionary<object, ViewBase>();
    private Action<ViewBase> _added, _removed;
    private Func<ViewModel, ViewBase> _create;
    private Transform _parent;
    private bool _viewFirst;

    public ViewCollectionBinding(ViewBase view, ModelCollection<T> collection)
    {
        _view = view;
        _collection = collection;
    }

    public ViewCollectionBinding<T> SetAddHandler(Action<ViewBase> handler) { _added = handler; return this; }
    public ViewCollectionBinding<T> SetRemoveHandler(Action<ViewBase> handler) { _removed = handler; return this; }
    public ViewCollectionBinding<T> SetCreateHandler(Func<ViewModel, ViewBase> handler) { _create = handler; return this; }
    public ViewCollectionBinding<T> SetParent(Transform parent) { _parent = parent; return this; }

    /// <summary>Views already under the parent are taken for their models instead of making new ones.</summary>
    public ViewCollectionBinding<T> ViewFirst() { _viewFirst = true; return this; }

    public Action Bind()
    {
        var parent = _parent != null ? _parent : _view.transform;
        if (_viewFirst)
            foreach (var child in parent.GetComponentsInChildren<ViewBase>())
                if (child != _view && child.ViewModelObject is T && !_views.ContainsKey(child.ViewModelObject))
                {
                    _views[child.ViewModelObject] = child;
                    if (!_collection.Contains((T)(object)child.ViewModelObject)) _collection.Add((T)(object)child.ViewModelObject);
                    if (_added != null) _added(child);
                }
        foreach (var item in new List<T>(_collection)) Add(item);
        _collection.ItemAdded += Add;
        _collection.ItemRemoved += Remove;
        return () => { _collection.ItemAdded -= Add; _collection.ItemRemoved -= Remove; };
    }

    private void Add(T item)
    {
        var model = item as ViewModel;
        if (model == null || _views.ContainsKey(model)) return;
        var view = _create != null ? _create(model) : _view.InstantiateView(model);
        if (view == null) return;
        if (_parent != null) view.transform.parent = _parent;
        _views[model] = view;
        if (_added != null) _added(view);
    }

    private void Remove(T item)
    {
        ViewBase view;
        if (item == null || !_views.TryGetValue(item, out view)) return;
        _views.Remove(item);
        if (_removed != null) _removed(view);
    }
}

public static class ViewExtensions
{
    /// <summary>Clones the Resources prefab under the transform; a null model lets the view make its own.</summary>
    public static ViewBase InstantiateView(this Transform parent, string resourceName, ViewModel viewModel)
    {
        var prefab = Resources.Load<GameObject>(resourceName);
        return ViewBase.Spawn(prefab, parent, viewModel, null);
    }

    public static ViewBase InstantiateView(this Transform parent, string resourceName, ViewModel viewModel, Vector3 position)
    {
        var prefab = Resources.Load<GameObject>(resourceName);
        return ViewBase.Spawn(prefab, parent, viewModel, position);
    }
}

/// <summary>A behaviour on a view or under it; it knows its view (the nearest up the hierarchy) from Awake and is bound right after it.</summary>
public class ViewComponent : MonoBehaviour
{
    public ViewBase View { get; private set; }

    public virtual void Awake()
    {
        for (Transform t = transform; View == null && t != null; t = t.parent) View = t.GetComponent<ViewBase>();
    }

    public virtual void Bind(ViewBase view)
    {
        View = view;
    }
}
