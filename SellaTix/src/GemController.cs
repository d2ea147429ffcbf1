// Controller class for the Gem View Model

public class GemController : GemControllerBase
{
    [Inject]
    public BaseGameController BaseGameController { get; set; }

    [Inject]
    public AchievementsController AchievementsController { get; set; }

    public override void InitializeGem(GemViewModel gem)
    {

    }

    public override void Activate(ItemViewModel item, EntityViewModel user)
    {
        GemViewModel gem = (GemViewModel)item;
        // The gem's value goes both to the gem balance and to the GemsAcquired total; this path
        // does not check Achievements.Suspended.
        BaseGameController.BaseGame.Gems += gem.Value;
        AchievementsController.Achievements.GemsAcquired += gem.Value;

        base.Activate(item, user);
    }
}
