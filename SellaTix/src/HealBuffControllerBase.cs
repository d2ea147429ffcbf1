using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the heal buff. Activate is wired by the buff controller, and
/// InitializeBuff runs before InitializeHealBuff.
/// </summary>
public abstract class HealBuffControllerBase : BuffController
{
    public override ViewModel CreateEmpty()
    {
        return new HealBuffViewModel();
    }
    /// <summary>
    /// CreateHealBuff 
    /// </summary>
    public virtual HealBuffViewModel CreateHealBuff()
    {
        return (HealBuffViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeHealBuff((HealBuffViewModel)viewModel);
    }
    /// <summary>
    /// InitializeHealBuff 
    /// </summary>
    public abstract void InitializeHealBuff(HealBuffViewModel healBuff);
}
