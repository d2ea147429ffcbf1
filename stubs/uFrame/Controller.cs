// Stand-in for the uFrame MVVM framework: the controller base that creates, wires and drives view models.
using System;
using System.Collections;
using UnityEngine;

public abstract class Controller
{
    public GameContainer Container
    {
        get { return GameManager.Container; }
    }

    public abstract ViewModel CreateEmpty();

    public abstract void WireCommands(ViewModel viewModel);

    public abstract void Initialize(ViewModel viewModel);

    public ViewModel Create()
    {
        return Create(null);
    }

    /// <summary>CreateEmpty, then the pre-initializer, then WireCommands, then Initialize.</summary>
    public ViewModel Create(Action<ViewModel> preInitializer)
    {
        var viewModel = CreateEmpty();
        if (preInitializer != null) preInitializer(viewModel);
        WireCommands(viewModel);
        Initialize(viewModel);
        return viewModel;
    }

    /// <summary>The handler runs on later changes only, not on subscribing.</summary>
    public void SubscribeToProperty<T>(P<T> property, Action<T> handler)
    {
        property.Subscribe(handler);
    }

    public void SubscribeToProperty<TViewModel, T>(TViewModel viewModel, P<T> property, Action<TViewModel, T> handler)
    {
        property.Subscribe(value => handler(viewModel, value));
    }

    public void ExecuteCommand(ICommand command)
    {
        ExecuteCommand(command, null);
    }

    public void ExecuteCommand(ICommand command, object argument)
    {
        if (command != null) command.Execute(argument);
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        return GameManager.ActiveSceneManager.StartCoroutine(routine);
    }

    public static UnityEngine.Object Instantiate(UnityEngine.Object original, Vector3 position, Quaternion rotation)
    {
        return UnityEngine.Object.Instantiate(original, position, rotation);
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        UnityEngine.Object.Destroy(obj);
    }
}
