/*
 * Describes the opt-in card: its name, description, the GameCard_OptIn asset it loads, and the
 * sprite, string and audio keys that the base class resolves. Its strings cover an app title plus
 * an intro, a confirmation and a finish screen. screenTooltips supplies one editor tooltip per
 * screen, in that same order.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameCard_OptIn : GameCard_Base
{
    /// <summary>
    /// Backing array for screenTooltips, with three slots, one per screen.
    /// </summary>
    private string[] ScreenTooltips = new string[3];

    public override string name
    {
        get { return "Opt-In"; }
    }

    public override string description
    {
        get { return "Opt In Game Card Flow Process."; }
    }

    public override string resourcePath
    {
        get { return "GameCard_OptIn"; }
    }

    public override Dictionary<string, string> spriteFields
    {
        get
        {
            // The ten slot keys run from gamecard_slot0 to gamecard_slot9. Every label here is
            // non-null, so GetSpriteData exports every key.
            return new Dictionary<string, string>()
            {
                {"gamecard_optin_reward_background", "Background Image"},
                {"gamecard_slot_machine", "Slot Machine Image *"},
                {"gamecard_slot0", "Slot Image 0 *"},
                {"gamecard_slot1", "Slot Image 1 *"},
                {"gamecard_slot2", "Slot Image 2 *"},
                {"gamecard_slot3", "Slot Image 3 *"},
                {"gamecard_slot4", "Slot Image 4 *"},
                {"gamecard_slot5", "Slot Image 5 *"},
                {"gamecard_slot6", "Slot Image 6 *"},
                {"gamecard_slot7", "Slot Image 7 *"},
                {"gamecard_slot8", "Slot Image 8 *"},
                {"gamecard_slot9", "Slot Image 9 *"}
            };
        }
    }

    public override Dictionary<string, string> stringFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
		        {"gamecard_app_title", "App Title"},
		        {"opt_in_card_intro_title", "Intro Title"},
                {"opt_in_card_intro_description", "Intro Description"},
		        {"opt_in_card_intro_action", "Intro Button Text"},
                {"opt_in_card_intro_dismiss", "Intro Dismiss Text"},
                {"opt_in_card_confirmation_title", "Confirmation Title"},
                {"opt_in_card_confirmation_description", "Confirmation Description"},
                {"opt_in_card_confirmation_action", "Confirmation Button Text"},
                {"opt_in_card_confirmation_dismiss", "Confirmation Dismiss Text"},
                {"opt_in_card_finish_title", "Finish Title"},
                {"opt_in_card_finish_description", "Finish Description"},
                {"opt_in_card_finish_action", "Finish Button Text"},
                {"opt_in_card_finish_dismiss", "Finish Dismiss Text"}
            };
        }
    }

    public override Dictionary<string, string> audioClipFields
    {
        get
        {
            // With GameCardEditorUtilities.gameCards in its initial order, this card follows only
            // Welcome, which has no audio keys. So its clips for these shared keys are the ones
            // the merged audio map keeps.
            return new Dictionary<string, string>()
            {
                {"gamecard_slot_machine_start", "Slot Machine Start"},
                {"gamecard_slot_machine_spin", "Slot Machine Spin"},
                {"gamecard_slot_machine_stop", "Slot Machine Stop"},
                {"gamecard_button_tap", "Button Tap"},
                {"gamecard_chime", "Chime"}
            };
        }
    }

    protected override string templatePath
    {
        get
        {
            return "optin";
        }
    }

    /// <summary>
    /// Refills the same array on every read and returns it. Every caller therefore shares one
    /// instance, and any edits a caller makes are overwritten by the next read.
    /// </summary>
    public string[] screenTooltips
    {
        get
        {
            ScreenTooltips[0] = "Intro Screen. Make sure your messaging is engaging and outlines why they should interact with the game card.";
            ScreenTooltips[1] = "Confirmation Screen. Show the player what they’ve won and remember to ask them to Opt In.";
            ScreenTooltips[2] = "Finish Screen. Remember to sell the player on the value of the card with your messaging.";
            return ScreenTooltips;
        }
    }
}
