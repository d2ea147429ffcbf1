/*
 * Defines the common shape of a game card. Subclasses override the name, style, asset path and
 * three tables that map a resource key to an editor label. The shared GetSpriteData, GetStringData
 * and GetAudioData methods turn those tables into maps from each key to its exported value. Each
 * of those methods loads the card's GameCard_Data asset through resourcePath, keeps the keys whose
 * label isn't null and looks each key up in that asset. GameCardEditorUtilities merges these maps
 * across its gameCards list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class GameCard_Base
{
    public enum CardStyle
    {
        PreviewCard,
        OnePanel
    }

    /// <summary>
    /// The edges agree with the sizes: rightEdge - leftEdge = 484 - 164 = 320 = width, and
    /// bottomEdge - topEdge = 629 - 60 = 569 = height.
    /// </summary>
    protected float headerHeight = 50f;
    protected float headerWidth = 320f;
    protected float leftEdge = 164f;
    protected float rightEdge = 484f;
    protected float topEdge = 60f;
    protected float bottomEdge = 629f;
    protected float width = 320f;
    protected float height = 569f;

    protected string spriteSectionDescription = "Standard images that appear on the game card.";
    protected string spriteSectionTooltip = "The background image covers the entire back of the card and the header image should incorporate the game’s name and logo. Refer to the best practices for optimal sizes. Add the Background first and then the header to make sure they align correctly. The item image should be eye catching and will be centered above the text box.";
    protected string audioSectionDescription = "Keep the standard sounds for the game card or add your own.";

    public virtual CardStyle cardStyle
    {
        get { return CardStyle.PreviewCard; }
    }

    public virtual string name
    {
        get { return string.Empty; }
    }

    public virtual string description
    {
        get { return string.Empty; }
    }

    public virtual string resourcePath
    {
        get { return null; }
    }

    /// <summary>
    /// The base returns a fresh empty table, so a card that doesn't override this exports nothing
    /// of this kind.
    /// </summary>
    public virtual Dictionary<string, string> spriteFields
    {
        get { return new Dictionary<string, string>(); }
    }

    public virtual Dictionary<string, string> stringFields
    {
        get { return new Dictionary<string, string>(); }
    }

    public virtual Dictionary<string, string> audioClipFields
    {
        get { return new Dictionary<string, string>(); }
    }

    protected virtual string templatePath
    {
        get { return null; }
    }

    /// <summary>
    /// Returns whatever Resources.Load finds at resourcePath. The lambdas below dereference the
    /// result only when a table has entries, so a card with non-empty tables needs the asset to
    /// exist.
    /// </summary>
    protected GameCard_Data GetData()
    {
        return Resources.Load<GameCard_Data>(resourcePath);
    }

    public IDictionary<string, string> GetSpriteData()
    {
        var Data = GetData();
        // Example: a key whose sprite is named card_bg, with .png stored as its extension, maps to
        // assets/card_bg.png. A key with no sprite maps to an empty string, because both lookups
        // return null.
        return spriteFields.Where(s => s.Value != null).ToDictionary(k => k.Key, v => GetSpritePath(Data.GetSprite(v.Key)) + Data.GetSpriteExtension(v.Key));
    }

    public IDictionary<string, string> GetStringData()
    {
        var Data = GetData();
        return stringFields.Where(s => s.Value != null).ToDictionary(k => k.Key, v => Data.GetString(v.Key));
    }

    public IDictionary<string, string> GetAudioData()
    {
        var Data = GetData();
        // No extension is appended here, so a clip named chime maps to raw/chime.
        return audioClipFields.Where(ac => ac.Value != null).ToDictionary(k => k.Key, v => GetAudioClipPath(Data.GetAudioClip(v.Key)));
    }

    private string GetSpritePath(Sprite sprite)
    {
        if(sprite == null)
        {
            return string.Empty;
        }
        return "assets/" + sprite.name;
    }

    private string GetAudioClipPath(AudioClip audioClip)
    {
        if(audioClip == null)
        {
            return string.Empty;
        }
        return "raw/" + audioClip.name;
    }
}
