using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the buff potion item. The item commands are wired by the item controller, and
/// InitializeItem runs before InitializeBuffPotion.
/// </summary>
public abstract class BuffPotionControllerBase : ItemController
{
    public override ViewModel CreateEmpty()
    {
        return new BuffPotionViewModel();
    }
    /// <summary>
    /// CreateBuffPotion 
    /// </summary>
    public virtual BuffPotionViewModel CreateBuffPotion()
    {
        return (BuffPotionViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeBuffPotion((BuffPotionViewModel)viewModel);
    }
    /// <summary>
    /// InitializeBuffPotion 
    /// </summary>
    public abstract void InitializeBuffPotion(BuffPotionViewModel buffPotion);
}
