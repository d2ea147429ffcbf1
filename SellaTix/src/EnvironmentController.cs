// Controller class for the Environment View Model

public class EnvironmentController : EnvironmentControllerBase
{
    public override void InitializeEnvironment(EnvironmentViewModel environment)
    {

    }
}
