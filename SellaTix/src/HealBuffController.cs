// Controller class for the Heal Buff View Model

public class HealBuffController : HealBuffControllerBase
{
    [Inject]
    public AchievementsController AchievementsController { get; set; }

    public override void InitializeHealBuff(HealBuffViewModel healBuff)
    {
        // Healing reaches the achievements only through EventHealEnd, which passes the heal amount
        // when the buff ends.
        healBuff.EventHealEnd += OnBuffEnd;
    }

    protected void OnBuffEnd(int heal)
    {
        // Healing is counted only while achievements are not suspended.
        if (!AchievementsController.Achievements.Suspended)
        {
            AchievementsController.Achievements.HealthRestored += heal;
        }
    }
}
