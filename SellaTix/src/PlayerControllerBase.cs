using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for players. On top of the entity commands it wires LoadData and SaveData,
/// which receive the player they belong to.
/// </summary>
public abstract class PlayerControllerBase : EntityController
{
    public override void WireCommands(ViewModel viewModel)
    {
        base.WireCommands(viewModel);
        var player = viewModel as PlayerViewModel;
        player.LoadData = new CommandWithSender<PlayerViewModel>(player, LoadData);
        player.SaveData = new CommandWithSender<PlayerViewModel>(player, SaveData);
    }
    public override ViewModel CreateEmpty()
    {
        return new PlayerViewModel();
    }
    /// <summary>
    /// CreatePlayer 
    /// </summary>
    public virtual PlayerViewModel CreatePlayer()
    {
        return (PlayerViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializePlayer((PlayerViewModel)viewModel);
    }
    /// <summary>
    /// InitializePlayer 
    /// </summary>
    public abstract void InitializePlayer(PlayerViewModel player);

    /// <summary>
    /// LoadData 
    /// </summary>
    public virtual void LoadData(PlayerViewModel player)
    {
    }
    /// <summary>
    /// SaveData 
    /// </summary>
    public virtual void SaveData(PlayerViewModel player)
    {
    }
}
