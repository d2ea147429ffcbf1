using UnityEngine;
using System.Collections;

/// <summary>
/// A class used to fade between an <see cref="AudioSource"/><c>and a </c><seealso cref="AudioClip" />.
/// It could be generalized to all audio objects, or alternatively to effecting every component
/// attach to a game object.
/// </summary>
public class CrossFader : MonoBehaviour
{
	protected AudioSource			_FadeSource;
	protected IEnumerator			_FadeLoop;
	/// <summary>
	/// The length of time the cross fade takes in seconds.
	/// </summary>
	public float		FadeLength = 2.0f;

	void Awake()
	{
		// Reuses an existing source if one is set, otherwise adds a second AudioSource on this
		// object to carry the outgoing clip.
		if (null == _FadeSource)
		{
			_FadeSource = gameObject.AddComponent<AudioSource>();
		}
		_FadeSource.playOnAwake = false;
	}

	/// <summary>
	/// Performs a cross fade between an <see cref="AudioSource"/> and an
	/// <see cref="AudioClip"/>. This action does not have any checks done to the
	/// validity of its content (e.g. <see cref="AudioClip"/> may be <see langword="null"/>).
	/// </summary>
	/// <param name="source">The source to fade to the new clip.</param>
	/// <param name="toClip">The new clip to fade to.</param>
	public void Fade(AudioSource source, AudioClip toClip)
	{
		// With nothing already playing there is no old track to fade out; the new clip still fades
		// in from zero.
		if (source.clip != null)
		{
			_FadeSource.clip = source.clip;
			// Copying the play position lets the outgoing copy continue seamlessly from where the
			// original source was.
			_FadeSource.timeSamples = source.timeSamples;
			_FadeSource.loop = source.loop;
			_FadeSource.volume = source.volume;
			_FadeSource.Play();
		}
		source.clip = toClip;
		source.volume = 0;
		source.Play();
		// Replaces any fade in progress; its volumes stay wherever they were at that moment.
		_FadeLoop = FadeStep(_FadeSource, source);
    }

	/// <summary>
	/// Immediately interrupts a fade in progress.
	/// </summary>
	public void Interrupt()
	{
		_FadeLoop = null;
		_FadeSource.Stop();
	}

	/// <summary>
	/// A FadeLength of zero or less never runs the loop, so the incoming source stays at volume
	/// zero.
	/// </summary>
	protected IEnumerator FadeStep(AudioSource fadeOut, AudioSource fadeIn)
	{
		// Both sides aim at the outgoing volume, so the new track ends at the level the old one
		// had.
		float vol = fadeOut.volume;
		float timer = FadeLength;

		while (timer > 0)
		{
			timer -= Time.deltaTime;
			// Progress runs 0 to 1 as the timer falls from FadeLength to 0; with a 2 s fade, 0.5 s
			// in gives 0.25.
			float progress = Mathf.InverseLerp(FadeLength, 0, timer);
			fadeOut.volume = Mathf.Lerp(vol, 0.0f, progress);
			fadeIn.volume = Mathf.Lerp(0.0f, vol, progress);
			yield return null;
		}
	}
    void Update()
    {
		if (null != _FadeLoop)
		{
			HBUtils.AdvanceCoroutine(ref _FadeLoop);
		}
    }
}
