// Controller class for the Item View Model

public class ItemController : ItemControllerBase
{
    public override void InitializeItem(ItemViewModel item)
    {

    }

    public override void PickUp(ItemViewModel item, EntityViewModel user)
    {
        // Instant items activate at once; all other items go into the user's inventory through
        // ObtainItem, which stacks them.
        if (item.IsInstant)
        {
            ExecuteCommand(item.Activate, user);
        }
        else
        {
            ExecuteCommand(user.ObtainItem, item);
        }

        // The pickup trigger fires in both cases, after the activation or the storage.
        item.TriggerOnPickup();

        base.PickUp(item, user);
    }

    public override void Activate(ItemViewModel item, EntityViewModel user)
    {
        item.TriggerOnActivate();

        base.Activate(item, user);
    }
}
