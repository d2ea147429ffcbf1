/// <summary>
/// Picking up a talisman runs ObtainItem on the user, then Activate, then TriggerOnPickup; setup is
/// empty.
/// </summary>
public class TalismanController : TalismanControllerBase
{
    public override void InitializeTalisman(TalismanViewModel talisman)
    {
    }
    public override void PickUp(ItemViewModel item, EntityViewModel user)
    {
      ExecuteCommand(user.ObtainItem, item);
      ExecuteCommand(item.Activate, user);
      item.TriggerOnPickup();
    }
}
