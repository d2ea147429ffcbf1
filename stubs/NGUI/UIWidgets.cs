// Stand-in for NGUI: the widgets the game sets and reads. They keep their values; nothing is drawn.
// A widget's rect is width x height pixels centred on its transform, scaled by its world scale (UI is
// not rotated); worldCorners are bottom-left, top-left, top-right, bottom-right in world space.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public Vector3[] worldCorners { get { return Corners(transform, Vector2.zero, new Vector2(width, height)); } }

	internal static Vector3[] Corners(Transform t, Vector2 center, Vector2 size)
	{
		Vector3 p = t.position, s = t.lossyScale;
		float l = p.x + (center.x - size.x * 0.5f) * s.x, r = p.x + (center.x + size.x * 0.5f) * s.x;
		float b = p.y + (center.y - size.y * 0.5f) * s.y, u = p.y + (center.y + size.y * 0.5f) * s.y;
		return new Vector3[] { new Vector3(l, b, p.z), new Vector3(l, u, p.z), new Vector3(r, u, p.z), new Vector3(r, b, p.z) };
	}

	public void SetDimensions(int w, int h) { width = w; height = h; }

	// Marks the widget for a redraw; there is no drawing here.
	public void MarkAsChanged() { }
}

public class UIFont : MonoBehaviour
{
	public Font dynamicFont;
	public FontStyle dynamicFontStyle;
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont bitmapFont;
	public Font trueTypeFont;
	public int fontSize = 16;
	public FontStyle fontStyle;
}

public class UISprite : UIWidget
{
	public string spriteName;

	// Called by the game to force the sprite's refresh at once.
	public void Update() { }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UITexture : UIWidget
{
}

// The panel's clip region: clipSize pixels centred clipCenter away from its transform.
public class UIPanel : MonoBehaviour
{
	public Vector2 clipCenter;
	public Vector2 clipSize = new Vector2(100f, 100f);

	public Vector3[] worldCorners
	{
		get { return UIWidget.Corners(transform, clipCenter, clipSize); }
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	// Kept within 0..1; NaN is kept as it comes.
	public float value
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : value > 1f ? 1f : value; }
	}
}

// The input field: setting value shows it on its label (the first UILabel below it unless set).
public class UIInput : MonoBehaviour
{
	public UILabel label;
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label == null) label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = mValue;
		}
	}
}
