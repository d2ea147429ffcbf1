// Stand-in for NGUI: UICamera, the event dispatcher. It finds the object under a touch and sends it
// Unity messages: OnPress(bool), OnSelect(bool), OnClick(), OnDragStart(), OnDrag(Vector2 delta),
// OnDragEnd(), OnDrop(GameObject dragged) and OnKey(KeyCode); when nothing is hit they go to fallThrough.
//
// Entry points for the host and tests (stand-in extras; points and deltas are world units, the plane
// the UI colliders lie in; each also sets Input.mousePosition to the point's screen position):
//   UICamera.Press(Vector2 point, int id = 0)    touch id goes down at point
//   UICamera.Drag(Vector2 point, int id = 0)     the touch moves to point (a drag once it has moved dragThreshold)
//   UICamera.Release(Vector2 point, int id = 0)  the touch goes up at point
//   UICamera.Tap(Vector2 point)                  Press and Release at once at point
//   UICamera.Click(GameObject go)                a press and release on go itself, wherever it is
//   UICamera.Raycast(Vector2 point)              the object a touch at point hits, or null
// Keys: each frame a UICamera sends OnKey for the arrow keys, Return, Escape, Tab and Space that went
// down this frame to selectedObject (to fallThrough when none).
//
// Hits: as in the game's scenes, where buttons, toggles and inventory stacks carry a Collider2D that the
// game switches off to make them untappable, only colliders are hit; a widget without one (label,
// background) lets the touch through. A hit is an enabled Collider2D on an active object whose bounds hold
// the point (x, y) and whose layer is the layer of an enabled UICamera's object (any layer while there is
// no UICamera): keep the UI on its own layer, as NGUI scenes do, so world colliders do not catch taps.
// Of several hits the one whose UIWidget has the highest depth wins.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject last;
		public GameObject pressed;
		public GameObject dragged;
		public bool dragStarted;
	}

	public static GameObject fallThrough;
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -100;
	public static float dragThreshold = 0.1f;
	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
	static GameObject mSelected;
	static readonly KeyCode[] mKeys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow,
		KeyCode.Return, KeyCode.Escape, KeyCode.Tab, KeyCode.Space };

	// The Camera of the first active UICamera.
	public static Camera mainCamera
	{
		get
		{
			UICamera c = FindObjectOfType<UICamera>();
			return c != null ? c.GetComponent<Camera>() : null;
		}
	}

	// Changing the selection sends OnSelect(false) to the old object and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			Notify(old, "OnSelect", false);
			if (mSelected == value) Notify(value, "OnSelect", true);
		}
	}

	public static MouseOrTouch GetTouch(int id, bool createIfMissing)
	{
		MouseOrTouch t;
		if (!mTouches.TryGetValue(id, out t) && createIfMissing) mTouches[id] = t = new MouseOrTouch();
		return t;
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	public static GameObject Raycast(Vector2 point)
	{
		int mask = 0;
		foreach (UICamera c in FindObjectsOfType<UICamera>())
			if (c.enabled) mask |= 1 << c.gameObject.layer;
		GameObject best = null;
		int bestDepth = 0;
		foreach (Collider2D c in FindObjectsOfType<Collider2D>())
		{
			if (!c.enabled || (mask != 0 && (mask & (1 << c.gameObject.layer)) == 0)) continue;
			Bounds b = c.bounds;
			if (point.x < b.min.x || point.x > b.max.x || point.y < b.min.y || point.y > b.max.y) continue;
			UIWidget w = c.GetComponent<UIWidget>();
			int d = w != null ? w.depth : int.MinValue;
			if (best == null || d > bestDepth) { best = c.gameObject; bestDepth = d; }
		}
		return best;
	}

	public static void Press(Vector2 point, int id = 0) { Touch(point, id, true, false); }
	public static void Drag(Vector2 point, int id = 0) { Touch(point, id, false, false); }
	public static void Release(Vector2 point, int id = 0) { Touch(point, id, false, true); }
	public static void Tap(Vector2 point) { Press(point); Release(point); }

	public static void Click(GameObject go)
	{
		currentTouchID = 0;
		currentTouch = GetTouch(0, true);
		currentTouch.current = go;
		currentTouch.delta = Vector2.zero;
		Process(true, false);
		Process(false, true);
		currentTouch = null;
		currentTouchID = -100;
	}

	static void Touch(Vector2 point, int id, bool pressed, bool released)
	{
		MouseOrTouch t = GetTouch(id, true);
		t.delta = pressed ? Vector2.zero : point - t.pos;
		t.pos = point;
		Camera cam = Camera.main;
		Input.mousePosition = cam != null ? cam.WorldToScreenPoint(point) : (Vector3)point;
		t.current = Raycast(point);
		currentTouchID = id;
		currentTouch = t;
		Process(pressed, released);
		currentTouch = null;
		currentTouchID = -100;
	}

	// Handles currentTouch: its current object is the one under it (null: fallThrough).
	public void ProcessTouch(bool pressed, bool released) { Process(pressed, released); }

	static void Process(bool pressed, bool released)
	{
		MouseOrTouch t = currentTouch;
		if (t.current == null) t.current = fallThrough;
		if (pressed)
		{
			t.pressed = t.current;
			t.dragged = null;
			t.dragStarted = false;
			t.totalDelta = Vector2.zero;
			selectedObject = t.pressed;
			Notify(t.pressed, "OnPress", true);
		}
		else if (t.pressed != null && t.delta != Vector2.zero)
		{
			t.totalDelta += t.delta;
			if (!t.dragStarted && t.totalDelta.magnitude > dragThreshold)
			{
				t.dragStarted = true;
				t.dragged = t.pressed;
				Notify(t.dragged, "OnDragStart", null);
			}
			if (t.dragStarted) Notify(t.dragged, "OnDrag", t.delta);
		}
		if (released)
		{
			// dragStarted is still readable while the pressed object handles OnPress(false).
			Notify(t.pressed, "OnPress", false);
			if (t.dragStarted)
			{
				Notify(t.dragged, "OnDragEnd", null);
				if (t.current != t.dragged) Notify(t.current, "OnDrop", t.dragged);
			}
			else if (t.pressed != null && t.pressed == t.current) Notify(t.pressed, "OnClick", null);
			t.pressed = null;
			t.dragged = null;
			t.dragStarted = false;
		}
		t.last = t.current;
	}

	void Update()
	{
		// Only the first active UICamera sends keys; it is looked for only in a frame where one went down.
		if (!System.Array.Exists(mKeys, Input.GetKeyDown) || FindObjectOfType<UICamera>() != this) return;
		foreach (KeyCode k in mKeys)
			if (Input.GetKeyDown(k)) Notify(mSelected != null ? mSelected : fallThrough, "OnKey", k);
	}
}
