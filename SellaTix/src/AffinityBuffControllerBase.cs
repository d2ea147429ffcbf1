using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the affinity buff. Activate is wired by the buff controller, and
/// InitializeBuff runs before InitializeAffinityBuff.
/// </summary>
public abstract class AffinityBuffControllerBase : BuffController
{
    public override ViewModel CreateEmpty()
    {
        return new AffinityBuffViewModel();
    }
    /// <summary>
    /// CreateAffinityBuff 
    /// </summary>
    public virtual AffinityBuffViewModel CreateAffinityBuff()
    {
        return (AffinityBuffViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeAffinityBuff((AffinityBuffViewModel)viewModel);
    }
    /// <summary>
    /// InitializeAffinityBuff 
    /// </summary>
    public abstract void InitializeAffinityBuff(AffinityBuffViewModel affinityBuff);
}
