// Stand-in for Master Audio (the audio manager library): nothing is heard; sound groups played,
// playlist fades and clips, and the mute state are recorded in public fields that tests can read.
using System.Collections.Generic;
using UnityEngine;

public class PlaylistController
{
	public List<AudioClip> Songs = new List<AudioClip>();   // the playlist, filled by the scene (host)
	public AudioClip CurrentPlaylistClip;
	public float PlaylistVolume = 1f;
}

public static class MasterAudio
{
	public static List<string> PlayedSounds = new List<string>();
	public static List<KeyValuePair<float, float>> PlaylistFades = new List<KeyValuePair<float, float>>();  // (target volume, seconds)
	public static bool MixerMuted;
	public static PlaylistController OnlyPlaylistController = new PlaylistController();

	public static void PlaySound(string soundGroup)
	{
		PlayedSounds.Add(soundGroup);
	}

	public static void MuteEverything()
	{
		MixerMuted = true;
	}

	public static void UnmuteEverything()
	{
		MixerMuted = false;
	}

	// The fade ends at once.
	public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
	{
		PlaylistFades.Add(new KeyValuePair<float, float>(targetVolume, fadeTime));
		OnlyPlaylistController.PlaylistVolume = targetVolume;
	}

	// A random clip of the playlist other than the one playing, when there is another.
	public static void TriggerRandomPlaylistClip()
	{
		var songs = OnlyPlaylistController.Songs.FindAll(s => s != OnlyPlaylistController.CurrentPlaylistClip);
		if (songs.Count == 0) songs = OnlyPlaylistController.Songs;
		if (songs.Count > 0) OnlyPlaylistController.CurrentPlaylistClip = songs[Random.Range(0, songs.Count)];
	}
}
