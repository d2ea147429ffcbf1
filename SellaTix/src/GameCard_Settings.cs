/*
 * Describes the settings card: its name, the GameCard_Settings asset it loads, background and
 * header sprite keys, a single button tap sound and an empty string table. Its description stays
 * the base's empty string.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameCard_Settings : GameCard_Base
{
    public override string name
    {
        get { return "Settings"; }
    }

    public override string resourcePath
    {
        get { return "GameCard_Settings"; }
    }

    public override Dictionary<string, string> spriteFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
                 {"gamecard_settings_background", "Background Image"},
 		         {"gamecard_settings_header", "Header Image"},
            };
        }
    }

    /// <summary>
    /// An empty table, the same as the base default, so GetStringData yields an empty map.
    /// </summary>
    public override Dictionary<string, string> stringFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
            };
        }
    }

    public override Dictionary<string, string> audioClipFields
    {
        get
        {
            return new Dictionary<string, string>()
            {
                {"gamecard_button_tap", "Button Tap"}
            };
        }
    }
}
