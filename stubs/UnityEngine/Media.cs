// Stand-in for the Unity engine: animation, audio, sprites, renderers, particles and fonts. Nothing is
// drawn or heard; most record what is set on them, and the assets are blank placeholders with a name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		// A trigger reads as a set bool until the controller would consume it; here it stays set.
		public void SetTrigger(string name) { bools[name] = true; }
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public int timeSamples;
		public bool isPlaying { get; private set; }

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		public void Play() { isPlaying = true; timeSamples = 0; }
		public void Stop() { isPlaying = false; timeSamples = 0; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public sealed class Sprite : Object
	{
		// A blank sprite is taken as a one-unit square at 100 pixels a unit.
		public Rect rect = new Rect(0f, 0f, 100f, 100f);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class TrailRenderer : Renderer { }

	public sealed class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	// Legacy components that the code only names as types.
	public class ParticleEmitter : Component { }
	public class Rigidbody : Component { }

	public enum FontStyle { }

	public sealed class Font : Object
	{
		public int fontSize;
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
	}
}
