/// <summary>
/// Activation stores the weapon as the PlayerViewModel user's Weapon before base activation runs;
/// weapon setup is empty.
/// </summary>
public class WeaponController : WeaponControllerBase
{
    public override void InitializeWeapon(WeaponViewModel weapon)
    {
    }
    public override void Activate(ItemViewModel item, EntityViewModel user)
    {
      var weapon = item as WeaponViewModel;
      var player = user as PlayerViewModel;

      player.Weapon = weapon;
      base.Activate(item, user);
    }
}
