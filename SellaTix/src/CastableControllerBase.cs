using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the castable item. The item commands are wired by the item controller, and
/// InitializeItem runs before InitializeCastable.
/// </summary>
public abstract class CastableControllerBase : ItemController
{
    public override ViewModel CreateEmpty()
    {
        return new CastableViewModel();
    }
    /// <summary>
    /// CreateCastable 
    /// </summary>
    public virtual CastableViewModel CreateCastable()
    {
        return (CastableViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeCastable((CastableViewModel)viewModel);
    }
    /// <summary>
    /// InitializeCastable 
    /// </summary>
    public abstract void InitializeCastable(CastableViewModel castable);
}
