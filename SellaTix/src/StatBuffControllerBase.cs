using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the stat buff. Activate is wired by the buff controller, and
/// InitializeBuff runs before InitializeStatBuff.
/// </summary>
public abstract class StatBuffControllerBase : BuffController
{
    public override ViewModel CreateEmpty()
    {
        return new StatBuffViewModel();
    }
    /// <summary>
    /// CreateStatBuff 
    /// </summary>
    public virtual StatBuffViewModel CreateStatBuff()
    {
        return (StatBuffViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeStatBuff((StatBuffViewModel)viewModel);
    }
    /// <summary>
    /// InitializeStatBuff 
    /// </summary>
    public abstract void InitializeStatBuff(StatBuffViewModel statBuff);
}
