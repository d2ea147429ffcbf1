using TalviTec.GameCardSdk;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Gathers resources from the listed cards for export.
/// </summary>
public static class GameCardEditorUtilities
{
    /// <summary>
    /// The order matters: when keys repeat, the earlier card wins the merge.
    /// </summary>
    public static List<GameCard_Base> gameCards = new List<GameCard_Base>()
    {
        new GameCard_Welcome(),
        new GameCard_OptIn(),
        new GameCard_Daily_Rewards(),
        new GameCard_Turn_Reminder(),
        new GameCard_Time_Reduction(),
        new GameCard_Resource_Reward()
    };

    public static IDictionary<string, string> GetGameCardDrawableResources()
    {
        return MergeDictionaries(gameCards.Select(gc => gc.GetSpriteData()));
    }

    public static IDictionary<string, string> GetStringResources()
    {
        return MergeDictionaries(gameCards.Select(gc => gc.GetStringData()));
    }

    public static IDictionary<string, string> GetSoundResources()
    {
        return MergeDictionaries(gameCards.Select(gc => gc.GetAudioData()));
    }

    /// <summary>
    /// The first value seen for a key is kept and later duplicates are skipped; for example,
    /// gamecard_chime comes from OptIn before Daily Rewards.
    /// </summary>
    private static IDictionary<string, string> MergeDictionaries(IEnumerable<IDictionary<string, string>> dictionaries)
    {
        Dictionary<string, string> Values = new Dictionary<string, string>();
        foreach (var dictionary in dictionaries)
        {
            foreach (var item in dictionary)
            {
                if (!Values.ContainsKey(item.Key))
                {
                    Values.Add(item.Key, item.Value);
                }
            }
        }
        return Values;
    }

    /// <summary>
    ///     Converts a hex color value used on the android into unity Color32.
    /// </summary>
    /// <param name="hex">Color value, can be with a hashtag (#). Can be 6-character RGB color or 8-character ARGB color.</param>
    public static Color AndroidHexToUnityColor(string hex)
    {
        // Removes the prefixes anywhere in the string, so "#FF0000" becomes "FF0000".
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);

        if (hex.Length != 6 && hex.Length != 8)
        {
            Debug.LogWarning("Warning '#" + hex + " is not a valid Android color!");
            // A length other than 6 or 8 gives default(Color), which is transparent black.
            return default(Color);
        }

        var requireAlpha = hex.Length == 8;
        // Android's 8-character form puts alpha first, so "80FF0000" is a half-transparent red.
        var a = requireAlpha
            ? byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber)
            : (byte) 255; // If it's a 6-char hex, default alpha to 255
        var offset = requireAlpha ? 2 : 0;
        // Parsing throws on characters that are not hex digits.
        var r = byte.Parse(hex.Substring(offset, 2), NumberStyles.HexNumber);
        offset += 2;
        var g = byte.Parse(hex.Substring(offset, 2), NumberStyles.HexNumber);
        offset += 2;
        var b = byte.Parse(hex.Substring(offset, 2), NumberStyles.HexNumber);

        var color = new Color32(r, g, b, a);
        return color;
    }

    /// <summary>
    ///     Converts a unity color into an android hex color. Returns an 8-character ARGB hexadecimal color.
    /// </summary>
    public static string UnityColorToAndroidHex(Color32 color)
    {
        // Always writes alpha, so "#FF0000" comes back as "#FFFF0000".
        var hex = "#" + color.a.ToString("X2") + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }
}
