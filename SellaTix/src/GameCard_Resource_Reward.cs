/*
 * Describes the resource reward card: its name, description, the GameCard_Resource_Reward asset it
 * loads, and the sprite, string and audio keys that the base class resolves. The strings cover an
 * intro screen, a reward screen that offers a left and a right action, and a confirmation screen.
 * The sprites include matching left and right card images.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameCard_Resource_Reward : GameCard_Base
{
    /// <summary>
    /// Backing array for screenTooltips, sized for three screens.
    /// </summary>
    private string[] ScreenTooltips = new string[3];

    public override string name
    {
        get { return "Resource Reward"; }
    }

    public override string description
    {
        get { return "Use the binary choice of Gate 1 and Gate 2 to reward players."; }
    }

    public override string resourcePath
    {
        get { return "GameCard_Resource_Reward"; }
    }

    public override Dictionary<string, string> spriteFields
    {
        get
        {
            // Values are editor labels. The base class skips keys whose label is null, and none is
            // null here, so every key is exported.
            return new Dictionary<string, string>()
            {
                {"gamecard_resource_reward_background", "Background Image"},
                {"gamecard_resource_reward_item1", "Item 1 Image"},
                {"gamecard_resource_reward_item2", "Item 2 Image"},
                {"gamecard_resource_reward_left_card", "Left Card Image"},
                {"gamecard_resource_reward_right_card", "Right Card Image"},
            };
        }
    }

    public override Dictionary<string, string> stringFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
                {"resource_reward_intro_title", "Intro Title"},
                {"resource_reward_intro_description", "Intro Description"},
                {"resource_reward_intro_action", "Intro Action"},
                {"resource_reward_intro_dismiss", "Intro Dismiss"},
                {"resource_reward_title", "Reward Title"},
                {"resource_reward_description", "Reward Description"},
                {"resource_reward_left_action", "Reward Left Action"},
                {"resource_reward_right_action", "Reward Right Action"},
                {"resource_reward_dismiss", "Reward Dismiss"},
                {"resource_reward_confirmation_title", "Confirmation Title"},
                {"resource_reward_confirmation_description", "Confirmation Description"},
                {"resource_reward_confirmation_action", "Confirmation Action"},
                {"resource_reward_confirmation_dismiss", "Confirmation Dismiss"},
            };
        }
    }

    public override Dictionary<string, string> audioClipFields
    {
        get
        {
            // These keys are shared with four other cards. This card is last in the initial order
            // of GameCardEditorUtilities.gameCards, so in the merged audio map the opt-in card's
            // clips for these keys take precedence.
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
            return "resource";
        }
    }

    /// <summary>
    /// Rebuilt into the same shared array on each read: index 0 holds the introduction text, 1 the
    /// confirmation text and 2 the finish text.
    /// </summary>
    public string[] screenTooltips
    {
        get
        {
            ScreenTooltips[0] = "Introduction Screen. Make sure your messaging is engaging and outlines why they should interact with the card.";
            ScreenTooltips[1] = "Confirmation Screen. Show the player what they’ve won and remember to upsell them on the video ad.";
            ScreenTooltips[2] = "Finish Screen. Remember to sell the player on the value of the card with your messaging. ";
            return ScreenTooltips;
        }
    }
}
