// Controller class for the Equipment View Model

public class EquipmentController : EquipmentControllerBase
{
    public override void InitializeEquipment(EquipmentViewModel equipment)
    {

    }

    public override void Activate(ItemViewModel item, EntityViewModel user)
    {
        EquipmentViewModel equipment = (EquipmentViewModel)item;
        // Each buff attached to the equipment is activated on the user, in list order.
        foreach (var buff in equipment.Buffs)
        {
            ExecuteCommand(buff.Activate, user);
        }

        base.Activate(item, user);
    }
}
