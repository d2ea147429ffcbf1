using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for items. PickUp and Activate receive the item first and the entity that
/// picks it up or uses it second.
/// </summary>
public abstract class ItemControllerBase : Controller
{
    public override void WireCommands(ViewModel viewModel)
    {
        var item = viewModel as ItemViewModel;
        item.PickUp = new CommandWithSenderAndArgument<ItemViewModel, EntityViewModel>(item, PickUp);
        item.Activate = new CommandWithSenderAndArgument<ItemViewModel, EntityViewModel>(item, Activate);
    }
    public override ViewModel CreateEmpty()
    {
        return new ItemViewModel();
    }
    /// <summary>
    /// CreateItem 
    /// </summary>
    public virtual ItemViewModel CreateItem()
    {
        return (ItemViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        InitializeItem((ItemViewModel)viewModel);
    }
    /// <summary>
    /// InitializeItem 
    /// </summary>
    public abstract void InitializeItem(ItemViewModel item);

    /// <summary>
    /// PickUp 
    /// </summary>
    public virtual void PickUp(ItemViewModel item, EntityViewModel arg)
    {
    }
    /// <summary>
    /// Activate 
    /// </summary>
    public virtual void Activate(ItemViewModel item, EntityViewModel arg)
    {
    }
}
