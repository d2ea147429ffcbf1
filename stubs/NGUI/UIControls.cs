// Stand-in for NGUI: buttons, toggles, tweens, scroll views and tables, reacting to the messages
// UICamera sends (OnClick, OnDrag) as the game's scenes expect.
using System.Collections.Generic;
using UnityEngine;

// A click runs every delegate of onClick while the button is enabled (its collider, if any, on).
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Collider2D c = GetComponent<Collider2D>();
			return c == null || c.enabled;
		}
	}

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

// A checkbox, or a radio button when group is not 0 (turning one on turns the group's others off).
// A change runs onChange with current set to the toggle; startsActive is the value it wakes with.
public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	static List<UIToggle> mList = new List<UIToggle>();
	bool mIsActive;
	bool mAwake;

	protected virtual void Awake() { if (!mAwake) { mAwake = true; mIsActive = startsActive; mList.Add(this); } }
	protected virtual void OnDestroy() { mList.Remove(this); }

	public bool value
	{
		get { return mAwake ? mIsActive : startsActive; }
		set
		{
			Awake();
			if (mIsActive == value) return;
			mIsActive = value;
			if (value && group != 0)
			{
				mList.RemoveAll(t => t == null);
				foreach (UIToggle t in mList.ToArray())
					if (t != this && t.group == group && t.value) t.value = false;
			}
			UIToggle prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}

	protected virtual void OnClick()
	{
		if (enabled) value = group != 0 || !value;
	}
}

// Shows activate and hides deactivate while the toggle on the same object is on, and the reverse.
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null) toggle.onChange.Add(new EventDelegate(() => Apply(toggle.value)));
	}

	void Apply(bool on)
	{
		foreach (GameObject go in activate) if (go != null) go.SetActive(on);
		foreach (GameObject go in deactivate) if (go != null) go.SetActive(!on);
	}
}

// A tween jumps to its end at once: tweenFactor 1 forward, 0 in reverse.
public class UITweener : MonoBehaviour
{
	public float tweenFactor;

	public void PlayForward() { tweenFactor = 1f; }
	public void PlayReverse() { tweenFactor = 0f; }
}

public class UIScrollView : MonoBehaviour
{
	public Vector3 currentMomentum;

	// Scrolls the content by a world-space offset.
	public void MoveAbsolute(Vector3 absolute) { transform.position += absolute; }
}

// Drags on this object scroll the scroll view.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null) scrollView.MoveAbsolute(new Vector3(delta.x, delta.y, 0f));
	}
}

// Lays out the active children in hierarchy order, left to right, columns to a row (0: one row),
// rows downwards; each cell is as large as the largest child widget plus padding.
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		float w = 0f, h = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform c = transform.GetChild(i);
			if (!c.gameObject.activeSelf) continue;
			list.Add(c);
			UIWidget wd = c.GetComponent<UIWidget>();
			if (wd != null) { w = Mathf.Max(w, wd.width); h = Mathf.Max(h, wd.height); }
		}
		for (int i = 0; i < list.Count; i++)
		{
			int col = columns > 0 ? i % columns : i, row = columns > 0 ? i / columns : 0;
			list[i].localPosition = new Vector3(col * (w + padding.x * 2f), -row * (h + padding.y * 2f), list[i].localPosition.z);
		}
	}
}
