// Stand-in for NGUI: drag and drop. A pressed item starts dragging once it has been held
// pressAndHoldDelay seconds (unscaled), at once or when the touch starts to move; while dragging it
// sits under UIDragDropRoot.root with its collider off and follows the touch; on release it gets
// OnDragDropRelease with the object under the touch (fallThrough when none) and its collider back on.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public float pressAndHoldDelay = 1f;
	protected Transform mTrans;
	protected Transform mParent;
	protected bool mPressed;
	protected bool mDragging;
	protected float mDragStartTime;
	protected Collider2D mCollider;

	protected virtual void Awake() { mTrans = transform; }

	protected virtual void OnPress(bool isPressed)
	{
		mPressed = isPressed;
		if (isPressed)
		{
			mDragging = false;
			mDragStartTime = RealTime.time;
		}
		else if (mDragging)
		{
			// mDragging stays true for the subclass's own release handling.
			OnDragDropRelease(UICamera.currentTouch != null ? UICamera.currentTouch.current : null);
		}
	}

	void Update()
	{
		if (mPressed && !mDragging && RealTime.time >= mDragStartTime + pressAndHoldDelay) StartDragging();
	}

	protected virtual void OnDragStart() { Update(); }

	protected virtual void OnDrag(Vector2 delta)
	{
		if (mDragging) mTrans.position += new Vector3(delta.x, delta.y, 0f);
	}

	void StartDragging()
	{
		mDragging = true;
		OnDragDropStart();
	}

	protected virtual void OnDragDropStart()
	{
		mParent = mTrans.parent;
		mCollider = GetComponent<Collider2D>();
		if (mCollider != null) mCollider.enabled = false;
		if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
		NGUITools.MarkParentAsChanged(gameObject);
	}

	// Puts the item back under the parent it was dragged from; subclasses place it elsewhere.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mCollider != null) mCollider.enabled = true;
		mTrans.parent = mParent;
		NGUITools.MarkParentAsChanged(gameObject);
	}
}

// The object dragged items move under while they are dragged.
public class UIDragDropRoot : MonoBehaviour
{
	public static Transform root;

	void Awake() { root = transform; }
	void OnDestroy() { if (root == transform) root = null; }
}
