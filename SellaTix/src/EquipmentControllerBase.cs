using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the equipment item. The item commands are wired by the item controller, and
/// InitializeItem runs before InitializeEquipment.
/// </summary>
public abstract class EquipmentControllerBase : ItemController
{
    public override ViewModel CreateEmpty()
    {
        return new EquipmentViewModel();
    }
    /// <summary>
    /// CreateEquipment 
    /// </summary>
    public virtual EquipmentViewModel CreateEquipment()
    {
        return (EquipmentViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeEquipment((EquipmentViewModel)viewModel);
    }
    /// <summary>
    /// InitializeEquipment 
    /// </summary>
    public abstract void InitializeEquipment(EquipmentViewModel equipment);
}
