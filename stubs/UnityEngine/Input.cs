// Stand-in for the Unity engine: Input, whose keys and mouse position are set by the host, a test or
// UICamera (SetKey, mousePosition). A key press shows in GetKeyDown for the one frame that follows it;
// no axis is moved, so GetAxis is 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static float GetAxis(string axisName) { return 0f; }

		public static void SetKey(KeyCode key, bool isDown)
		{
			if (!isDown) held.Remove(key);
			else if (held.Add(key)) pressed.Add(key);
		}

		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void ResetAll()
		{
			held.Clear(); pressed.Clear(); down.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
