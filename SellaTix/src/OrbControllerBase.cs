using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the orb item. The item commands are wired by the item controller, and
/// InitializeItem runs before InitializeOrb.
/// </summary>
public abstract class OrbControllerBase : ItemController
{
    public override ViewModel CreateEmpty()
    {
        return new OrbViewModel();
    }
    /// <summary>
    /// CreateOrb 
    /// </summary>
    public virtual OrbViewModel CreateOrb()
    {
        return (OrbViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeOrb((OrbViewModel)viewModel);
    }
    /// <summary>
    /// InitializeOrb 
    /// </summary>
    public abstract void InitializeOrb(OrbViewModel orb);
}
