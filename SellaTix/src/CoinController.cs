// Controller class for the Coin View Model

public class CoinController : CoinControllerBase
{
    [Inject]
    public BaseGameController BaseGameController { get; set; }

    [Inject]
    public AchievementsController AchievementsController { get; set; }

    public override void InitializeCoin(CoinViewModel coin)
    {

    }

    public override void Activate(ItemViewModel item, EntityViewModel user)
    {
        CoinViewModel coin = (CoinViewModel)item;
        // The coin's value goes both to cash and to the GoldAcquired total; this path does not
        // check Achievements.Suspended.
        BaseGameController.BaseGame.Cash += coin.Value;
        AchievementsController.Achievements.GoldAcquired += coin.Value;

        base.Activate(item, user);
    }
}
