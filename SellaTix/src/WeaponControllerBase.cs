using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the weapon. The item commands are wired by the item controller, and
/// InitializeEquipment runs before InitializeWeapon.
/// </summary>
public abstract class WeaponControllerBase : EquipmentController
{
    public override ViewModel CreateEmpty()
    {
        return new WeaponViewModel();
    }
    /// <summary>
    /// CreateWeapon 
    /// </summary>
    public virtual WeaponViewModel CreateWeapon()
    {
        return (WeaponViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeWeapon((WeaponViewModel)viewModel);
    }
    /// <summary>
    /// InitializeWeapon 
    /// </summary>
    public abstract void InitializeWeapon(WeaponViewModel weapon);
}
