// Stand-in for NGUI: NGUITools helpers and RealTime, as the game calls them.
using UnityEngine;

public static class NGUITools
{
	// Instantiates prefab under parent at local zero, no rotation, scale one, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab, parent.transform);
		Transform t = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	// Snaps the position to whole pixels.
	public static void MakePixelPerfect(Transform t)
	{
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	// Tells the widgets below go that their panel changed; no panels are drawn here, so nothing to redo.
	public static void MarkParentAsChanged(GameObject go) { }
}

public static class RealTime
{
	// Seconds since the start, not slowed or stopped by Time.timeScale.
	public static float time { get { return Time.unscaledTime; } }
}
