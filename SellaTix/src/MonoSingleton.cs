using UnityEngine;


/// <summary>
/// Keeps a static reference to the most recently awakened instance of an entity. The reference
/// is preserved until a <see cref="MonoBehaviour.OnDestroy()"/> event is invoked.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T			_Instance;

	public static T Singleton
	{
		get
		{
			return _Instance;
		}
	}

	protected virtual void Awake()
	{
		// The latest Awake wins; an older instance's OnDestroy clears the reference even if a
		// newer one is live.
		_Instance = this as T;
	}
	protected virtual void OnDestroy()
	{
		_Instance = null;
	}
}
