using UnityEngine;

/// <summary>
/// Providees a class that maintains a static reference to itself restricting the game
/// to one instance of a singleton behavior through a Unity3D ScriptableObject asset.
/// In addition to being loaded when an instance is requested for the first time,
/// the stage objects are always instantiated after scriptable objects are unloaded
/// or on game start. Thus <see cref="Init()"/> and <see cref="Singleton"/> is never
/// explicitly initialized.
/// </summary>
public abstract class SingleResource<T> : ScriptableObject where T : ScriptableObject
{
	private static T			_Instance;

	/// <summary>
	/// Provides acces to the scriptable object. If this instance does not exist
	/// then it is loaded from a resource with a name matching the derived class'
	/// type-name.
	/// </summary>
	public static T Singleton
	{
		get
		{
			if (null == _Instance)
			{
				// The resource path is the full type name, namespace included, so the asset must
				// sit directly in a Resources folder under that name.
				string path = typeof(T).ToString();
				_Instance = Resources.Load<T>(path);

				if (null == _Instance)
				{
					// Stays null after the warning and is retried on every access until an asset
					// exists.
					Debug.LogWarning(string.Format("{0} file not found! Try saving a new one.", path));
				}
			}

			return _Instance;
		}
	}

	protected virtual void OnDestroy()
	{
		_Instance = null;
	}
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public virtual void Init()
	{
	}
}
