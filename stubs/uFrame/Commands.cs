// Stand-in for the uFrame MVVM framework: commands. Execution is synchronous; OnCommandExecuted is raised after the handler returns.
using System;

public delegate void CommandEvent();

public interface ICommand
{
    event CommandEvent OnCommandExecuted;
    void Execute(object argument);
}

public abstract class CommandBase : ICommand
{
    public event CommandEvent OnCommandExecuted;

    public void Execute(object argument)
    {
        Invoke(argument);
        if (OnCommandExecuted != null) OnCommandExecuted();
    }

    protected abstract void Invoke(object argument);
}

/// <summary>A command of a single-instance model: the handler takes no arguments.</summary>
public class Command : CommandBase
{
    private readonly Action _action;
    public Command(Action action) { _action = action; }
    protected override void Invoke(object argument) { _action(); }
}

/// <summary>A command that hands its owner model to the handler.</summary>
public class CommandWithSender<TSender> : CommandBase
{
    private readonly TSender _sender;
    private readonly Action<TSender> _action;
    public CommandWithSender(TSender sender, Action<TSender> action) { _sender = sender; _action = action; }
    protected override void Invoke(object argument) { _action(_sender); }
}

/// <summary>A command that hands its owner model and the executed argument to the handler.</summary>
public class CommandWithSenderAndArgument<TSender, TArgument> : CommandBase
{
    private readonly TSender _sender;
    private readonly Action<TSender, TArgument> _action;
    public CommandWithSenderAndArgument(TSender sender, Action<TSender, TArgument> action) { _sender = sender; _action = action; }
    protected override void Invoke(object argument) { _action(_sender, argument == null ? default(TArgument) : (TArgument)argument); }
}
