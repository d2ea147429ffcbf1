// Controller class for the Buff Potion View Model

public class BuffPotionController : BuffPotionControllerBase
{
    public override void InitializeBuffPotion(BuffPotionViewModel buffPotion)
    {

    }

    public override void Activate(ItemViewModel item, EntityViewModel user)
    {
        var potion = (BuffPotionViewModel)item;
        // A potion without a buff still runs the base activation.
        if (null != potion.Buff)
        {
            HealBuffViewModel heal = potion.Buff as HealBuffViewModel;
            // Only an item named "Health Potion" recalculates regen, as user health divided by
            // buff duration and truncated, e.g. 100 health over 30 gives 3.
            if (null != heal && string.Equals(potion.Name, "Health Potion"))
            {
                heal.Regen = (int)(user.Health / heal.Duration);
            }
            ExecuteCommand(potion.Buff.Activate, user);
        }

        base.Activate(item, user);
    }
}
