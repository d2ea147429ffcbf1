/*
 * Adds an orb's XP to the game's total XP when the orb is activated; BaseGameController then
 * recalculates the level from that total.
 */
using UnityEngine;

// Controller class for the Orb View Model

public class OrbController : OrbControllerBase
{
    [Inject]
    public BaseGameController BaseGameController { get; set; }

    public override void InitializeOrb(OrbViewModel orb)
    {

    }

    public override void Activate(ItemViewModel item, EntityViewModel user)
    {
        OrbViewModel orb = (OrbViewModel)item;
        BaseGameController.BaseGame.TotalXP += orb.XP;

        base.Activate(item, user);
    }
}
