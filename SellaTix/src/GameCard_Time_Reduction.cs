/*
 * Describes the time reduction card: its name, description, the GameCard_Time_Reduction asset it
 * loads, and the sprite, string and audio keys that the base class resolves. It adds sizes for the
 * item, the item background and the timer background. Its tooltips fill only two of the three
 * slots.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameCard_Time_Reduction : GameCard_Base
{
    private string[] ScreenTooltips = new string[3];

    /// <summary>
    /// The item and its background both use the base card width of 320. The item is 100 tall, its
    /// background 150 tall, and the timer background is a 50 by 50 square.
    /// </summary>
    protected float itemBackgroundWidth = 320;
    protected float itemBackgroundHeight = 150;

    protected float itemWidth = 320;
    protected float itemHeight = 100;

    protected float timerBackgroundWidth = 50;
    protected float timerBackgroundHeight = 50;

    public override string name
    {
        get { return "Time Reduction"; }
    }

    public override string description
    {
        get { return "Encourage player to speed up their game with this card."; }
    }

    public override string resourcePath
    {
        get { return "GameCard_Time_Reduction"; }
    }

    public override Dictionary<string, string> spriteFields
    {
        get
        {
            // None of these four keys appears in another card's table, so each one passes through
            // the GameCardEditorUtilities merge unchanged.
            return new Dictionary<string, string>()
            {
                {"gamecard_time_reduction_background", "Background Image"},
                {"gamecard_time_reduction_item", "Item Image"},
                {"gamecard_time_reduction_item_background", "Item Background"},
                {"gamecard_time_reduction_range_background", "Timer Background"},
            };
        }
    }

    public override Dictionary<string, string> stringFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
		        {"time_reduction_intro_title", "Intro Title"},
		        {"time_reduction_intro_description", "Intro Description"},
		        {"time_reduction_intro_action", "Intro Button Text"},
		        {"time_reduction_intro_dismiss", "Intro Dismiss Text"},
		        {"time_reduction_confirmation_title", "Confirmation Title"},
		        {"time_reduction_confirmation_description", "Confirmation Description"},
		        {"time_reduction_confirmation_action", "Confirmation Button Text"},
		        {"time_reduction_confirmation_dismiss", "Confirmation Dismiss Text"},
            };
        }
    }

    public override Dictionary<string, string> audioClipFields
    {
        get
        {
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
            return "timer";
        }
    }

    public string[] screenTooltips
    {
        get
        {
            // Only two tooltips are set. Index 2 is set to empty so the array keeps the length of
            // three used by the other cards.
            ScreenTooltips[0] = "Introduction Screen. Make sure your messaging is engaging and outlines why they should interact with the card.";
            ScreenTooltips[1] = "Finish Screen. Remember to sell the player on the value of the card with your messaging.";
            ScreenTooltips[2] = string.Empty;
            return ScreenTooltips;
        }
    }
}
