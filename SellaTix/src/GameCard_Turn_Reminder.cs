/*
 * Describes the turn reminder card: its name, description, the GameCard_Turn_Reminder asset it
 * loads, and the sprite, string and audio keys that the base class resolves. Its strings cover an
 * intro screen with a secondary action and a confirmation screen. screenTooltips fills only its
 * first two slots.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameCard_Turn_Reminder : GameCard_Base
{
    private string[] ScreenTooltips = new string[3];

    public override string name
    {
        get { return "Turn Reminder"; }
    }

    public override string description
    {
        get { return "Remind an opponent it’s their turn and offer chance to watch a video to gain an advantage."; }
    }

    public override string resourcePath
    {
        get { return "GameCard_Turn_Reminder"; }
    }

    /// <summary>
    /// Both keys belong only to this card, so the merged sprite map keeps them as given.
    /// </summary>
    public override Dictionary<string, string> spriteFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
                {"gamecard_turn_reminder_background", "Background Image"},
                {"gamecard_turn_reminder_item", "Item Image"}
            };
        }
    }

    public override Dictionary<string, string> stringFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
                {"turn_reminder_intro_title", "Intro Title"},
                {"turn_reminder_intro_description", "Intro Description"},
                {"turn_reminder_intro_action", "Intro Button Text"},
                {"turn_reminder_intro_secondary_action", "Intro Secondary Button Text"},
                {"turn_reminder_intro_dismiss", "Intro Dismiss Text"},
                {"turn_reminder_confirmation_title", "Confirmation Title"},
                {"turn_reminder_confirmation_description", "Confirmation Description"},
                {"turn_reminder_confirmation_action", "Confirmation Button Text"},
                {"turn_reminder_confirmation_dismiss", "Confirmation Dismiss Text"},
            };
        }
    }

    public override Dictionary<string, string> audioClipFields
    {
        get
        {
            // These are the same five keys as in the other multi-screen cards. In the merged audio
            // map, the first card in gameCards to supply a key wins, and for these keys that is
            // the opt-in card.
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
            return "turnr";
        }
    }

    /// <summary>
    /// Each read resets the shared array. Index 2 is set to empty text because only the
    /// introduction and confirmation tooltips exist.
    /// </summary>
    public string[] screenTooltips
    {
        get
        {
            ScreenTooltips[0] = "Introduction Screen. Make sure your messaging is engaging and outlines why they should interact with the game card.";
            ScreenTooltips[1] = "Confirmation Screen. Show the player of what they’ve won and why they should return to your game.";
            ScreenTooltips[2] = string.Empty;
            return ScreenTooltips;
        }
    }
}
