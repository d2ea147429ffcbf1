/*
 * Describes the Daily Rewards card: its display name and description, the GameCard_Daily_Rewards
 * asset it loads, and the sprite, string and audio keys that the base class resolves against that
 * asset. The string table covers three flows: no-spin, spin-after-video and spin-before-video.
 * Each flow has intro and confirmation screens, and only the spin-before-video flow adds a bonus
 * screen. Every table getter builds a new dictionary on each call, so callers can change what they
 * get without affecting one another.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameCard_Daily_Rewards : GameCard_Base
{
    public override string name
    {
        get { return "Daily Rewards"; }
    }

    public override string description
    {
        get { return "Reward presented to the player on a daily Basis within a specific time window."; }
    }

    public override string resourcePath
    {
        get { return "GameCard_Daily_Rewards"; }
    }

    /// <summary>
    /// Keys are the exported resource names and values are the editor labels. GetSpriteData turns
    /// each key into an assets/ path plus the extension stored for that key in the asset.
    /// </summary>
    public override Dictionary<string, string> spriteFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
                {"gamecard_daily_reward_background", "Background Image" },
                {"gamecard_daily_reward_item", "Item Image" },
                {"gamecard_daily_reward_item_background", "Item Background Image" },
                {"gamecard_daily_reward_range_background", "Range Image" },
            };
        }
    }

    /// <summary>
    /// Labels repeat across the three flows; for example, Intro Title appears three times, so only
    /// the key tells the fields apart. Keys must stay unique, or the collection initializer throws
    /// when it adds a duplicate.
    /// </summary>
    public override Dictionary<string, string> stringFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
                {"daily_no_spin_intro_title", "Intro Title" },
                {"daily_no_spin_intro_description", "Intro Description" },
                {"daily_no_spin_intro_action", "Intro Button Text" },
                {"daily_no_spin_intro_secondary_action", "Intro Secondary Action" },
                {"daily_no_spin_intro_dismiss", "Intro Dismiss Text" },
                {"daily_no_spin_confirmation_title", "Confirmation Title" },
                {"daily_no_spin_confirmation_description", "Confirmation Description" },
                {"daily_no_spin_confirmation_action", "Confirmation Action" },
                {"daily_no_spin_confirmation_dismiss", "Confirmation Dismiss" },

                {"daily_spin_after_video_intro_title", "Intro Title" },
                {"daily_spin_after_video_intro_description", "Intro Description" },
                {"daily_spin_after_video_intro_action", "Intro Button Text" },
                {"daily_spin_after_video_intro_dismiss", "Intro Dismiss Text" },
                {"daily_spin_after_video_confirmation_title", "Confirmation Title" },
                {"daily_spin_after_video_confirmation_description", "Confirmation Description" },
                {"daily_spin_after_video_confirmation_action", "Confirmation Action" },
                {"daily_spin_after_video_confirmation_dismiss", "Confirmation Dismiss" },

                {"daily_spin_before_video_intro_title", "Intro Title" },
                {"daily_spin_before_video_intro_description", "Intro Description" },
                {"daily_spin_before_video_intro_action", "Intro Button Text" },
                {"daily_spin_before_video_intro_dismiss", "Intro Dismiss Text" },
                {"daily_spin_before_video_bonus_title", "Bonus Title" },
                {"daily_spin_before_video_bonus_description", "Bonus Description" },
                {"daily_spin_before_video_bonus_action", "Bonus Button Text" },
                {"daily_spin_before_video_bonus_secondary_action", "Bonus Secondary Action" },
                {"daily_spin_before_video_bonus_dismiss", "Bonus Dismiss Text" },
                {"daily_spin_before_video_confirmation_title", "Confirmation Title" },
                {"daily_spin_before_video_confirmation_description", "Confirmation Description" },
                {"daily_spin_before_video_confirmation_action", "Confirmation Action" },
                {"daily_spin_before_video_confirmation_dismiss", "Confirmation Dismiss" },
            };
        }
    }

    /// <summary>
    /// These five audio keys also appear in the opt-in, turn reminder, time reduction and resource
    /// reward cards. When GameCardEditorUtilities merges audio maps, the first card in its list to
    /// supply a key wins. With the list in its initial order that is the opt-in card, so this
    /// card's clips for these keys aren't the ones kept there.
    /// </summary>
    public override Dictionary<string, string> audioClipFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
                {"gamecard_slot_machine_start", "Slot Machine Start" },
                {"gamecard_slot_machine_spin", "Slot Machine Spin" },
                {"gamecard_slot_machine_stop", "Slot Machine Stop" },
                {"gamecard_button_tap", "Button Tap" },
                {"gamecard_chime", "Chime" }
            };
        }
    }

    protected override string templatePath
    {
        get
        {
            return "dailyns";
        }
    }
}
