/*
 * Stores a card's assets as parallel lists: each name list lines up index by index with its value
 * lists. So spriteNames[i] names sprites[i] and spriteExtensions[i], and the same holds for audio
 * clips, strings and template colors. Each Has method finds the name's first index and checks the
 * value stored there. Each Get method returns that value, or a fallback when Has fails.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameCard_Data : ScriptableObject
{
    [SerializeField]
    public List<Sprite> sprites = new List<Sprite>();

    [SerializeField]
    public List<string> spriteNames = new List<string>();

    [SerializeField]
    public List<string> spriteExtensions = new List<string>();

    [SerializeField]
    public List<AudioClip> audioClips = new List<AudioClip>();

    [SerializeField]
    public List<string> audioClipNames = new List<string>();

    [SerializeField]
    public List<string> audioClipExtensions = new List<string>();

    [SerializeField]
    public List<string> strings = new List<string>();

    [SerializeField]
    public List<string> stringNames = new List<string>();

    [SerializeField]
    public List<Color> templateColors = new List<Color>();

    [SerializeField]
    public List<string> templateColorNames = new List<string>();

    /// <summary>
    /// The value lists must be at least as long as their name lists, or the index lookup throws.
    /// With duplicate names, only the first entry is ever found.
    /// </summary>
    public bool HasSprite(string name)
    {
        return spriteNames.Contains(name) && (sprites[spriteNames.IndexOf(name)] != null);
    }

    public Sprite GetSprite(string name)
    {
        if (HasSprite(name))
        {
            return sprites[spriteNames.IndexOf(name)];
        }

        return null;
    }

    public string GetSpriteExtension(string name)
    {
        if (HasSprite(name))
        {
            return spriteExtensions[spriteNames.IndexOf(name)];
        }

        return null;
    }

    public bool HasAudioClip(string name)
    {
        return audioClipNames.Contains(name) && (audioClips[audioClipNames.IndexOf(name)] != null);
    }

    public AudioClip GetAudioClip(string name)
    {
        if (HasAudioClip(name))
        {
            return audioClips[audioClipNames.IndexOf(name)];
        }

        return null;
    }

    public string GetAudioClipExtension(string name)
    {
        if (HasAudioClip(name))
        {
            return audioClipExtensions[audioClipNames.IndexOf(name)];
        }

        return null;
    }

    public bool HasString(string name)
    {
        return stringNames.Contains(name) && strings[stringNames.IndexOf(name)] != null;
    }

    public string GetString(string name)
    {
        if (HasString(name))
        {
            return strings[stringNames.IndexOf(name)];
        }

        // A missing string comes back empty rather than null, unlike sprites, clips and
        // extensions.
        return string.Empty;
    }

    public bool HasTemplateColor(string name)
    {
        // A stored color equal to default(Color) counts as absent, so it can't be told apart from
        // a missing entry.
        return templateColorNames.Contains(name) && templateColors[templateColorNames.IndexOf(name)] != default(Color);
    }

    public Color GetTemplateColor(string name)
    {
        if (HasTemplateColor(name))
        {
            return templateColors[templateColorNames.IndexOf(name)];
        }

        return default(Color);
    }
}
