using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for inventory stacks. Use and Drop receive the stack they belong to.
/// </summary>
public abstract class ItemStackControllerBase : Controller
{
    public override void WireCommands(ViewModel viewModel)
    {
        var itemStack = viewModel as ItemStackViewModel;
        itemStack.Use = new CommandWithSender<ItemStackViewModel>(itemStack, Use);
        itemStack.Drop = new CommandWithSender<ItemStackViewModel>(itemStack, Drop);
    }
    public override ViewModel CreateEmpty()
    {
        return new ItemStackViewModel();
    }
    /// <summary>
    /// CreateItemStack 
    /// </summary>
    public virtual ItemStackViewModel CreateItemStack()
    {
        return (ItemStackViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        InitializeItemStack((ItemStackViewModel)viewModel);
    }
    /// <summary>
    /// InitializeItemStack 
    /// </summary>
    public abstract void InitializeItemStack(ItemStackViewModel itemStack);

    /// <summary>
    /// Use 
    /// </summary>
    public virtual void Use(ItemStackViewModel itemStack)
    {
    }
    /// <summary>
    /// Drop 
    /// </summary>
    public virtual void Drop(ItemStackViewModel itemStack)
    {
    }
}
