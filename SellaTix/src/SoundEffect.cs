using UnityEngine;

/// <summary>
/// An Effect that spawns sounds based on MasterAudio Sound Groups defined in the project's
/// Master Audio Playlist Settings. For more information on use see the MasterAudio guide.
/// </summary>
public class SoundEffect : Effect
{
    /// <summary>
    /// A MasterAudio Sound Group.
    /// </summary>
    public string             MAGroup;

    public override void Trigger()
    {
        // Does nothing when disabled or when no sound group is named.
        if (!enabled || string.IsNullOrEmpty(MAGroup)) return;

        MasterAudio.PlaySound(MAGroup);
    }
}
