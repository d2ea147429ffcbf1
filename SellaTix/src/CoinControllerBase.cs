using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the coin item. The item commands are wired by the item controller, and
/// InitializeItem runs before InitializeCoin.
/// </summary>
public abstract class CoinControllerBase : ItemController
{
    public override ViewModel CreateEmpty()
    {
        return new CoinViewModel();
    }
    /// <summary>
    /// CreateCoin 
    /// </summary>
    public virtual CoinViewModel CreateCoin()
    {
        return (CoinViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeCoin((CoinViewModel)viewModel);
    }
    /// <summary>
    /// InitializeCoin 
    /// </summary>
    public abstract void InitializeCoin(CoinViewModel coin);
}
