// Controller class for the Damage Buff View Model

public class DamageBuffController : DamageBuffControllerBase
{
    public override void InitializeDamageBuff(DamageBuffViewModel damageBuff)
    {

    }
}
