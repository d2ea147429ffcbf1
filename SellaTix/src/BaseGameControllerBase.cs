/*
 * Base controller for the game view model. It creates empty BaseGameViewModel instances and binds
 * each of the view model's five commands to an overridable method that does nothing here. It hands
 * initialization to an abstract InitializeBaseGame, which a subclass must supply. Player, enemy
 * and environment controllers are injected as properties for subclasses to use.
 */
using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

public abstract class BaseGameControllerBase : Controller
{
    public override void WireCommands(ViewModel viewModel)
    {
        // Commands point at the virtual methods below, so a subclass changes what a command does
        // by overriding the method rather than rewiring the command.
        var _BaseGameViewModel = viewModel as BaseGameViewModel;
        _BaseGameViewModel.BeginGame = new Command(BeginGame);
        _BaseGameViewModel.NextLevel = new Command(NextLevel);
        _BaseGameViewModel.GameOver = new Command(GameOver);
        _BaseGameViewModel.LoadData = new Command(LoadData);
        _BaseGameViewModel.SaveData = new Command(SaveData);
    }
    public override ViewModel CreateEmpty()
    {
        return new BaseGameViewModel();
    }
    /// <summary>
	/// CreateBaseGame 
    /// </summary>
    public virtual BaseGameViewModel CreateBaseGame()
    {
        return (BaseGameViewModel)Create();
    }
    [InjectAttribute()]
    public  PlayerController PlayerController { get; set; }
    [InjectAttribute()]
    public EnemyController EnemyController { get; set; }
    [InjectAttribute()]
    public EnvironmentController EnvironmentController { get; set; }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeBaseGame((BaseGameViewModel)viewModel);
    }
    /// <summary>
    /// InitializeBaseGame 
    /// </summary>
    public abstract void InitializeBaseGame(BaseGameViewModel baseGame);
    
    public virtual BaseGameViewModel BaseGame
    {
        get
        {
            // The instance is resolved from the container on every read and never cached, so this
            // returns whatever instance is registered at that moment.
            return Container.Resolve<BaseGameViewModel>();
        }
    }

    /// <summary>
	/// BeginGame 
	/// </summary>
    public virtual void BeginGame()
    {
    }
    /// <summary>
	/// NextLevel 
	/// </summary>
    public virtual void NextLevel()
    {
    }
    /// <summary>
	/// GameOver 
	/// </summary>
    public virtual void GameOver()
    {
    }
    /// <summary>
	/// LoadData 
	/// </summary>
    public virtual void LoadData()
    {
    }
    /// <summary>
	/// SaveData 
	/// </summary>
    public virtual void SaveData()
    {
    }
	
}
