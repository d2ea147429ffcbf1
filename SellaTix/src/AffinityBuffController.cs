// Controller class for the Affinity Buff View Model


public class AffinityBuffController : AffinityBuffControllerBase
{
    public override void InitializeAffinityBuff(AffinityBuffViewModel affinityBuff)
    {

    }
}
