/// <summary>
/// InitializeStatBuff is empty, so stat buffs get no setup here.
/// </summary>
public class StatBuffController : StatBuffControllerBase
{
    public override void InitializeStatBuff(StatBuffViewModel statBuff)
    {
    }
}
