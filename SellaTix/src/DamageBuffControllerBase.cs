using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the damage buff. Activate is wired by the buff controller, and
/// InitializeBuff runs before InitializeDamageBuff.
/// </summary>
public abstract class DamageBuffControllerBase : BuffController
{
    public override ViewModel CreateEmpty()
    {
        return new DamageBuffViewModel();
    }
    /// <summary>
    /// CreateDamageBuff 
    /// </summary>
    public virtual DamageBuffViewModel CreateDamageBuff()
    {
        return (DamageBuffViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeDamageBuff((DamageBuffViewModel)viewModel);
    }
    /// <summary>
    /// InitializeDamageBuff 
    /// </summary>
    public abstract void InitializeDamageBuff(DamageBuffViewModel damageBuff);
}
