/*
 * Picks clips from an array by a shared index, stepping with wrap-around or at random; a null or
 * empty array yields null.
 */
using UnityEngine;

public class AudioPlaylist : MonoSingleton<AudioPlaylist>
{
    public AudioClip[]		Tracks;

    protected int		_CurrentTrack;

    public AudioClip Next()
    {
        if (null == Tracks || 0 == Tracks.Length) return null;
        _CurrentTrack++;
        _CurrentTrack %= Tracks.Length;
        return Tracks[_CurrentTrack];
    }
    public AudioClip Previous()
    {
        if (null == Tracks || 0 == Tracks.Length) return null;
        // Adding Length minus one keeps the sum non-negative: with 3 tracks, index 0 becomes 2.
        _CurrentTrack += Tracks.Length - 1;
        _CurrentTrack %= Tracks.Length;
        return Tracks[_CurrentTrack];
    }
    public AudioClip NextRandom()
    {
        if (null == Tracks || 0 == Tracks.Length) return null;
        int max = Tracks.Length;
        _CurrentTrack = Random.Range(0, max);
        return Tracks[_CurrentTrack];
    }
}
