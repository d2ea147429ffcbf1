// Controller class for the Key View Model

public class KeyController : KeyControllerBase
{
    [Inject]
    public BaseGameController BaseGameController { get; set; }

    public override void InitializeKey(KeyViewModel key)
    {

    }

    public override void Activate(ItemViewModel item, EntityViewModel user)
    {
        // Only an item named "Boss Key" starts a boss stage, and only when no boss stage is active
        // and actions are not locked.
        if (!BaseGameController.BaseGame.BossStage && !InputManager.Singleton.ActionLock && item.Name == "Boss Key")
        {
            BaseGameController.BaseGame.BossStage = true;
        }

        base.Activate(item, user);
    }
}
