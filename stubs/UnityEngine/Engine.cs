// Stand-in for the Unity engine: the frame loop that the host and tests drive (EngineLoop), message
// dispatch, Time, Application, Debug (to standard output), Screen, SystemInfo and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static int generation, building, suspend;
		internal static double time, unscaledTime, fixedAccum;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal class Invocation { public MonoBehaviour owner; public string method; public double due; }

		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested { get; internal set; }

		// Forgets every object (they compare equal to null from now on) and the engine's state.
		public static void Reset(string dataPath = null, int seed = 0)
		{
			generation++;
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			time = unscaledTime = fixedAccum = 0;
			Time.Reset();
			QuitRequested = false;
			building = suspend = 0;
			Application.dataPath = dataPath;
			PlayerPrefs.Clear();
			Resources.Clear();
			Input.ResetAll();
			Physics2D.ResetAll();
			Random.InitState(seed);
		}

		public static void Frame(float dt = 1f / 60f)
		{
			Time.frameCount++;
			Time.deltaTimeValue = dt * Time.timeScale;
			time += Time.deltaTimeValue;
			unscaledTime += dt;
			Input.BeginFrame();
			StartAll();
			fixedAccum += Time.deltaTimeValue;
			// The number of fixed steps per frame has no cap here. Unity limits it with
			// Time.maximumDeltaTime, so one long dt (for example 1 s at 0.02 gives 50 steps) runs
			// every FixedUpdate in this stub.
			while (fixedAccum >= Time.fixedDeltaTime - 1e-6) {
				fixedAccum -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try {
					Each("FixedUpdate");
					Physics2D.FixedStep(Time.fixedDeltaTime);
				} finally { Time.inFixedStep = false; }
			}
			StartAll();
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray()) if (c.Ready(false)) c.Step();
			foreach (Invocation i in invokes.ToArray()) {
				if (i.due > time + 1e-6) continue;
				invokes.Remove(i);
				if (i.owner.alive) Send(i.owner, i.method);
			}
			Each("LateUpdate");
			foreach (Coroutine c in coroutines.ToArray()) if (c.Ready(true)) c.Step();
			List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(d => d.Value <= time + 1e-6);
			destroyQueue.RemoveAll(d => d.Value <= time + 1e-6);
			foreach (KeyValuePair<Object, double> d in due) Kill(d.Key);
			objects.RemoveAll(o => !o.alive);
			behaviours.RemoveAll(b => !b.alive);
		}

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (double t = 0; t < seconds - 1e-6; t += dt) Frame(dt);
		}

		public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 1f / 60f)
		{
			for (double t = 0; !done(); t += dt) {
				if (t >= maxSeconds - 1e-6) return done();
				Frame(dt);
			}
			return true;
		}

		static void StartAll()
		{
			foreach (Behaviour b in behaviours.ToArray()) if (b.isOn && !b.started && b.alive) { b.started = true; Send(b, "Start"); }
		}

		static void Each(string message)
		{
			foreach (Behaviour b in behaviours.ToArray()) if (b.isOn && b.started && b.alive) Send(b, message);
		}

		// A method named name taking args arguments (0 or 1), else the one taking the other count; takesArg tells which.
		internal static MethodInfo FindMethod(Type type, string name, int args, out bool takesArg)
		{
			MethodInfo[] found;
			if (!methods.TryGetValue((type, name), out found)) {
				found = new MethodInfo[2];
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						int n = m.GetParameters().Length;
						if (m.Name == name && n < 2 && !m.IsGenericMethodDefinition && found[n] == null) found[n] = m;
					}
				methods[(type, name)] = found;
			}
			if (found[args] == null) args = 1 - args;
			takesArg = args == 1;
			return found[args];
		}

		// Calls the named method (with arg if it takes one); exceptions are logged, as Unity does.
		internal static bool Send(object target, string name, object arg = null)
		{
			bool takesArg;
			MethodInfo m = FindMethod(target.GetType(), name, arg != null ? 1 : 0, out takesArg);
			if (m == null) return false;
			try { m.Invoke(target, takesArg ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		// Destroys at once: OnDisable then OnDestroy for the behaviours that had them, children too.
		internal static void Kill(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject) {
				GameObject go = (GameObject)obj;
				List<GameObject> tree = new List<GameObject>();
				Gather(go, tree);
				foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Disable(c);
				foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Destroyed(c);
				go.transform.DetachFromParent();
				foreach (GameObject g in tree) g.destroyed = true;
			} else if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			} else if (obj is Component) {
				Component c = (Component)obj;
				Disable(c);
				Destroyed(c);
				c.gameObject.components.Remove(c);
			} else {
				Send(obj, "OnDisable");
				Send(obj, "OnDestroy");
				obj.destroyed = true;
			}
		}

		static void Gather(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			for (int i = 0; i < go.transform.childCount; i++) Gather(go.transform.GetChild(i).gameObject, tree);
		}

		static void Disable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
		}

		static void Destroyed(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken && !b.destroyed) Send(b, "OnDestroy");
			if (c is MonoBehaviour) {
				((MonoBehaviour)c).StopAllCoroutines();
				invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
			}
			c.destroyed = true;
		}
	}

	public static class Time
	{
		internal static float deltaTimeValue;
		internal static bool inFixedStep;

		// Inside FixedUpdate it is the fixed step, as in Unity.
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : deltaTimeValue; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// This always gives the frame's time, even inside FixedUpdate, while Unity returns
		/// Time.fixedTime there.
		/// </summary>
		public static float time { get { return (float)EngineLoop.time; } }
		public static float unscaledTime { get { return (float)EngineLoop.unscaledTime; } }
		internal static int frameCount;

		internal static void Reset()
		{
			deltaTimeValue = 0f;
			inFixedStep = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public static class Application
	{
		internal static string dataPath;

		// The data folder: EngineLoop.Reset's, else SELLATIX_DATA, else a folder in the temp directory.
		public static string persistentDataPath {
			get {
				string p = dataPath ?? Environment.GetEnvironmentVariable("SELLATIX_DATA") ?? Path.Combine(Path.GetTempPath(), "sellatix-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		// Sends OnApplicationQuit to the behaviours of active objects and marks EngineLoop.QuitRequested.
		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
			foreach (Behaviour b in EngineLoop.behaviours.ToArray()) if (b.alive && b.gameObject.activeInHierarchy) EngineLoop.Send(b, "OnApplicationQuit");
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
	}

	public static class Screen
	{
		/// <summary>
		/// This starts at 0 here, while Unity starts it at SleepTimeout.SystemSetting.
		/// </summary>
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Does nothing in this stub, while Unity prewarms the shaders in memory.
		/// </summary>
		public static void WarmupAllShaders() { }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed text here, while Unity reports the device's model.
		/// </summary>
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] types;
		public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}
}
