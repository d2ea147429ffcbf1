// Stand-in for the Unity engine: Camera. Nothing is drawn; screen and world points map one to one
// (world x,y = screen x,y, z kept as given), whatever the camera's position or size.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// The first enabled camera on an active object tagged "MainCamera", else the first camera.
		public static Camera main {
			get {
				Camera[] all = FindObjectsOfType<Camera>();
				foreach (Camera c in all) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return all.Length > 0 ? all[0] : null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}
}
