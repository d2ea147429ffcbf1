/*
 * Base controller for the environment view model. It has no commands to wire, creates empty
 * EnvironmentViewModel instances and hands initialization to an abstract InitializeEnvironment,
 * with the game controller injected for subclasses to use.
 */
using  Invert.Common;
using Invert.Data;
using Invert.IOC;

public abstract class EnvironmentControllerBase : Controller
{
    public override void WireCommands(ViewModel viewModel)
    {
    }
    public override ViewModel CreateEmpty()
    {
        return new EnvironmentViewModel();
    }
    /// <summary>
	/// CreateEnvironment 
    /// </summary>
    public virtual EnvironmentViewModel CreateEnvironment()
    {
        return (EnvironmentViewModel)Create();
    }

    [InjectAttribute()]
    public BaseGameController BaseGameController { get; set; }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeEnvironment((EnvironmentViewModel)viewModel);
    }
    /// <summary>
    /// InitializeEnvironment 
    /// </summary>
    public abstract void InitializeEnvironment(EnvironmentViewModel environment);

}
