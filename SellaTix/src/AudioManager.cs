using UnityEngine;

/// <summary>
/// Provides a wrapper for the Audio Source component, as well as a custom <see cref="CrossFader"/>.
/// Front-end method calls are static for both SFX and BGM access.
/// </summary>
public static class AudioManager
{
	private static AudioSource 				_SFXSource;
	private static AudioSource				_BGMSource;
	private static CrossFader				_BGMFader;

	/// <summary>
	/// Defines the sound effect volume. Valid range from 0.0f to 1.0f
	/// </summary>
	/// <value>The volume.</value>
	public static float SFXVolume
	{
		get
		{
			return _SFXSource.volume;
		}
		set
		{
			_SFXSource.volume = value;
		}
	}
	/// <summary>
	/// Defines the music volume. Valid range from 0.0f to 1.0f
	/// </summary>
	/// <value>The volume.</value>
	public static float BGMVolume
	{
		get
		{
			return _BGMSource.volume;
		}
		set
		{
			_BGMSource.volume = value;
		}
	}

	/// <summary>
	/// Initializes the static audio manager. This method may be called anywhere
	/// without concern of calling the method more than once.
	/// </summary>
	public static void Init()
	{
		InitSource("AudioSFX", ref _SFXSource);
		InitSource("AudioBGM", ref _BGMSource);
		InitFader("FadeBGM", ref _BGMFader);

		// Music loops by default; Init sets this again on every call.
		_BGMSource.loop = true;
	}
	/// <summary>
	/// A convenience wrapper that finds or creates the named target and binds its audio
	/// source. In no case is an audio source expected to wake up on its own. The are
	/// intended to be (re)set explicitly from audio manager functional interface.
	/// </summary>
	/// <param name="name">The name of the new target.</param>
	/// <param name="asrc">The output reference to an audio source asset.</param>
	private static void InitSource(string name, ref AudioSource asrc)
	{
		// Objects are found by name, so repeat calls reuse the same objects rather than creating
		// duplicates.
		GameObject target = GameObject.Find(name);
		if (null == target)
		{
			target = new GameObject(name);
		}

		asrc = target.GetComponent<AudioSource>();
		if (null == asrc)
		{
			asrc = target.AddComponent<AudioSource>();
		}
		// Keeps sources silent until the manager plays them explicitly.
		asrc.playOnAwake = false;
	}
	/// <summary>
	/// A convenience wrapper that finds or creates the named target and binds its
	/// cross fader.
	/// </summary>
	/// <param name="name">The name of the new target.</param>
	/// <param name="fader">The output reference to a cross fader.</param>
	private static void InitFader(string name, ref CrossFader fader)
	{
		GameObject target = GameObject.Find(name);
		if (null == target)
		{
			target = new GameObject(name);
		}
		
		fader = target.GetComponent<CrossFader>();
		if (null == fader)
		{
			fader = target.AddComponent<CrossFader>();
		}
	}

	/// <summary>
	/// Interrupts all current audio.
	/// </summary>
	public static void Mute()
	{
		// Stops the fade's outgoing copy first, so the old track does not keep playing after mute.
		_BGMFader.Interrupt();
		_SFXSource.volume = 0.0f;
		// Mute is only volume zero; sources keep playing, and Unmute sets full volume, not the
		// earlier levels.
		_BGMSource.volume = 0.0f;
	}
	/// <summary>
	/// Resumes global audio.
	/// </summary>
	public static void Unmute()
	{
		_SFXSource.volume = 1.0f;
		_BGMSource.volume = 1.0f;
	}
	/// <summary>
	/// Plays the clip of a sound effect.
	/// </summary>
	/// <param name="clip">The clip to be played.</param>
	public static void PlaySFX(AudioClip clip)
	{
		if (null != clip)
		{
			_SFXSource.PlayOneShot(clip);
		}
	}
	/// <summary>
	/// Interrupts any SFX currently playing. This is not a mute.
	/// </summary>
	public static void StopSFX()
	{
		_SFXSource.Stop();
	}
	/// <summary>
	/// Plays background music.
	/// </summary>
	/// <param name="clip">The clip to be played.</param>
	public static void PlayMusic(AudioClip clip)
	{
		if (null != clip)
		{
			// A null clip is ignored and the current music keeps playing.
			_BGMFader.Fade(_BGMSource, clip);
		}
	}
	/// <summary>
	/// Stops any music currently playing.
	/// </summary>
	public static void StopMusic()
	{
		// Stops only the main source; an outgoing fade copy on the fader can still be heard.
		_BGMSource.Stop();
	}
	/// <summary>
	/// Eponymous forwarder method for <see cref="AudioPlaylist.NextRandom()"/>.
	/// </summary>
	public static void RandomMusic()
	{
		// Requires an AudioPlaylist in the scene; with no tracks NextRandom returns null, and
		// nothing changes.
		PlayMusic(AudioPlaylist.Singleton.NextRandom());
	}
}
