// Stand-in for the Unity engine: GameObject, Component and Behaviour; messages are found by reflection
// (private and inherited ones too) and Awake/OnEnable/OnDisable follow the active and enabled states.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		[ThreadStatic] internal static GameObject constructing;
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;
		internal bool activeSelfValue = true;
		Transform _transform;

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			inScene = EngineLoop.building == 0;
			if (inScene) EngineLoop.objects.Add(this);
			_transform = (Transform)CreateComponent(typeof(Transform));
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		/// <summary>
		/// This stub accepts any string as a tag, unlike Unity, which throws when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get { return activeSelfValue && alive && (_transform.parent == null ? inScene : _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			SyncTree();
		}

		// Awake/OnEnable/OnDisable of each behaviour whose state changed, parents first.
		internal void SyncTree()
		{
			foreach (Component c in components.ToArray()) if (c is Behaviour) ((Behaviour)c).Sync();
			Transform t = _transform;
			for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SyncTree();
		}

		public static GameObject Find(string name)
		{
			// Only an exact object name matches here, unlike Unity, which also treats a name
			// containing '/' as a path down the hierarchy.
			foreach (GameObject go in EngineLoop.objects) if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in r.types) if (!t.IsAbstract && GetComponent(t) == null) AddComponent(t);
			Component c = CreateComponent(type);
			if (c is Behaviour) ((Behaviour)c).Sync();
			return c;
		}

		internal Component CreateComponent(Type type)
		{
			GameObject prev = constructing;
			constructing = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); } finally { constructing = prev; }
			components.Add(c);
			if (inScene && c is Behaviour) EngineLoop.behaviours.Add((Behaviour)c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

		// Without includeInactive, inactive objects and their children are skipped; the object itself is included.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(GetComponents<T>());
			for (int i = 0; i < _transform.childCount; i++) _transform.GetChild(i).gameObject.Collect(found, includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Message(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// Calls the method on every behaviour of an active object (disabled ones too, as Unity does); true if one had it.
		internal bool Message(string methodName, object arg = null)
		{
			if (!activeInHierarchy) return false;
			bool any = false;
			// This stub searches every Behaviour, built-in ones such as AudioSource and Animator
			// included, unlike Unity, which sends the message only to MonoBehaviour scripts.
			foreach (Component c in components.ToArray()) if (c is Behaviour && c.alive) any |= EngineLoop.Send(c, methodName, arg);
			return any;
		}
	}

	public class Component : Object
	{
		readonly GameObject _gameObject;

		protected Component() { _gameObject = GameObject.constructing; }

		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true, awoken, isOn, started;

		public bool enabled {
			get { return enabledValue; }
			set { if (enabledValue != value) { enabledValue = value; Sync(); } }
		}

		// Awake the first time the object is active, then OnEnable/OnDisable as active-and-enabled changes.
		internal void Sync()
		{
			if (!alive || !gameObject.inScene || EngineLoop.suspend > 0) return;
			bool act = gameObject.activeInHierarchy;
			if (act && !awoken) {
				awoken = true;
				EngineLoop.Send(this, "Awake");
				act = alive && gameObject.activeInHierarchy;
			}
			bool on = act && enabledValue;
			if (on != isOn) {
				isOn = on;
				EngineLoop.Send(this, on ? "OnEnable" : "OnDisable");
			}
			if (!act && this is MonoBehaviour) ((MonoBehaviour)this).StopAllCoroutines();
		}
	}
}
