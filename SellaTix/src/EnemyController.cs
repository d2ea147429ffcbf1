// Controller class for the Enemy View Model

public class EnemyController : EnemyControllerBase
{
    public override void InitializeEnemy(EnemyViewModel enemy)
    {

    }
}
