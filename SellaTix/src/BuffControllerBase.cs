using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for buffs. Activate receives the buff first and its target second.
/// </summary>
public abstract class BuffControllerBase : Controller
{
    public override void WireCommands(ViewModel viewModel)
    {
        var buff = viewModel as BuffViewModel;
        buff.Activate = new CommandWithSenderAndArgument<BuffViewModel, EntityViewModel>(buff, Activate);
    }
    public override ViewModel CreateEmpty()
    {
        return new BuffViewModel();
    }
    /// <summary>
    /// CreateBuff 
    /// </summary>
    public virtual BuffViewModel CreateBuff()
    {
        return (BuffViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        InitializeBuff((BuffViewModel)viewModel);
    }
    /// <summary>
    /// InitializeBuff 
    /// </summary>
    public abstract void InitializeBuff(BuffViewModel buff);

    /// <summary>
    /// Activate 
    /// </summary>
    public virtual void Activate(BuffViewModel buff, EntityViewModel arg)
    {
    }
}
