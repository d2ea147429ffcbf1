// Controller class for the Castable View Model

public class CastableController : CastableControllerBase
{
    public override void InitializeCastable(CastableViewModel castable)
    {

    }
}
