// Stand-in for the Unity engine: the base Object (equal to null once destroyed or after EngineLoop.Reset),
// Instantiate (clones a hierarchy copying serialized fields as Unity does), Destroy and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal int generation = EngineLoop.generation;
		internal bool destroyed;
		string _name = "";

		internal bool alive { get { return !destroyed && generation == EngineLoop.generation; } }

		public virtual string name { get { return _name; } set { _name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || !a.alive, bn = (object)b == null || !b.alive;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Deferred to the end of the frame (after t seconds of scaled time); DestroyImmediate is at once.
		public static void Destroy(Object obj, float t = 0f) { if (obj != null) EngineLoop.destroyQueue.Add(new KeyValuePair<Object, double>(obj, EngineLoop.time + t)); }
		public static void DestroyImmediate(Object obj) { EngineLoop.Kill(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, position, rotation); }

		// Active objects only, as in Unity.
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { foreach (Object o in Active(type)) return o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Active(type)).ToArray(); }

		// Walks the engine's list itself: nothing here runs the game's code, so the list cannot change meanwhile.
		static IEnumerable<Object> Active(Type type)
		{
			foreach (GameObject go in EngineLoop.objects) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
			if (src == null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			EngineLoop.suspend++;
			GameObject root;
			try {
				root = CloneTree(src, map);
				foreach (KeyValuePair<Object, Object> p in map) if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
				root.name = src.name + "(Clone)";
				Transform t = root.transform;
				if (parent != null) t.SetParent(parent, false);
				if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
				else if (parent == null) { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
			} finally { EngineLoop.suspend--; }
			root.SyncTree();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			go.layer = src.layer;
			go.tag = src.tag;
			go.activeSelfValue = src.activeSelf;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in src.components.ToArray()) {
				if (c is Transform) continue;
				Component n = go.CreateComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)n).enabledValue = ((Behaviour)c).enabled;
				map[c] = n;
			}
			for (int i = 0; i < st.childCount; i++) CloneTree(st.GetChild(i).gameObject, map).transform.SetParent(t, false);
			return go;
		}

		// Copies what Unity serializes: for the game's own classes public or [SerializeField] fields (never
		// [NonSerialized], static, readonly) of serializable types; for the engine's own components all fields.
		// References to objects inside the clone are redirected to their copies.
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				bool native = t.Namespace == "UnityEngine" && !typeof(MonoBehaviour).IsAssignableFrom(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!native && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object v;
					if (CopyValue(f.GetValue(from), f.FieldType, map, depth, out v)) f.SetValue(to, v);
				}
			}
		}

		static bool Serializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
				|| (t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType()))
				|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
				|| (t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == "UnityEngine" || (t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))));
		}

		static bool CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (!Serializable(t) || depth > 10) return false;
			if (t.IsValueType || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) {
				Object o = (Object)v, m;
				if ((object)o != null && map.TryGetValue(o, out m)) result = m;
				return true;
			}
			if (t.IsArray) {
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a == null ? 0 : a.Length);
				for (int i = 0; i < n.Length; i++) { object e; CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1, out e); n.SetValue(e, i); }
				result = n;
				return true;
			}
			if (v is IList && t.IsGenericType) {
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) { object e; CopyValue(x, t.GetGenericArguments()[0], map, depth + 1, out e); n.Add(e); }
				result = n;
				return true;
			}
			if (v == null) { result = t.IsGenericType ? Activator.CreateInstance(t) : EngineLoop.New(t); return true; }
			result = EngineLoop.New(t);
			CopyFields(v, result, map, depth + 1);
			return true;
		}
	}
}
