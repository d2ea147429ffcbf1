using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the gem item. The item commands are wired by the item controller, and
/// InitializeItem runs before InitializeGem.
/// </summary>
public abstract class GemControllerBase : ItemController
{
    public override ViewModel CreateEmpty()
    {
        return new GemViewModel();
    }
    /// <summary>
    /// CreateGem 
    /// </summary>
    public virtual GemViewModel CreateGem()
    {
        return (GemViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeGem((GemViewModel)viewModel);
    }
    /// <summary>
    /// InitializeGem 
    /// </summary>
    public abstract void InitializeGem(GemViewModel gem);
}
