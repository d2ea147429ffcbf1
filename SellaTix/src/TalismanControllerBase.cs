using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the talisman. The item commands are wired by the item controller, and
/// InitializeEquipment runs before InitializeTalisman.
/// </summary>
public abstract class TalismanControllerBase : EquipmentController
{
    public override ViewModel CreateEmpty()
    {
        return new TalismanViewModel();
    }
    /// <summary>
    /// CreateTalisman 
    /// </summary>
    public virtual TalismanViewModel CreateTalisman()
    {
        return (TalismanViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeTalisman((TalismanViewModel)viewModel);
    }
    /// <summary>
    /// InitializeTalisman 
    /// </summary>
    public abstract void InitializeTalisman(TalismanViewModel talisman);
}
