/*
 * Extends the drag-and-drop item for inventory stacks. It raises press, release, drag and drop
 * events for outside listeners. On release it decides whether the dragged stack is discarded,
 * swapped with another stack, moved into an empty slot or snapped back. PlayerInventory.Singleton
 * carries out the moves, and this code picks which one applies and restores the transform's parent
 * and position.
 */
using System;
using UnityEngine;

public class DragInventory : UIDragDropItem
{
    [HideInInspector]
    public ItemStackGUI _Stack = null;

    public event EventHandler PressEvent;
    public event EventHandler ReleaseEvent;
    public event EventHandler DragEvent;
    public event EventHandler DropEvent;

    protected override void Awake()
    {
        base.Awake ();
        _Stack = GetComponent<ItemStackGUI>();
        // The press must be held 0.08 seconds before a drag begins.
        pressAndHoldDelay = 0.08f;
    }

    protected override void OnPress(bool isPressed)
    {
        // While editing is locked, presses are ignored entirely and none of the events below fire.
        if(InputManager.Singleton.EditLock)
            return;

        // Call some event handlers
        base.OnPress(isPressed);
        if (isPressed)
        {
            mDragStartTime = RealTime.time;
            if(PressEvent != null)
                PressEvent(this, EventArgs.Empty);
            return;
        }

        // A release that never became a drag and comes within 0.15 seconds of the press is
        // forwarded as a click. For example, a press at 2.00 and a release at 2.10 sends OnClick.
        if (!this.mDragging && UICamera.currentTouch.dragStarted && RealTime.time < this.mDragStartTime + 0.15f)
        {
            base.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        this.mDragging = false;

        if(ReleaseEvent != null)
            ReleaseEvent(this, EventArgs.Empty);

    }

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart ();
        
        if(DragEvent != null)
            DragEvent(this, EventArgs.Empty);
    }


    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease (surface);
        // Without a stack, an inventory or a surface under the touch, the item simply snaps back to
        // its original parent.
        if(null == _Stack || null == PlayerInventory.Singleton || null == surface)
        {
            mTrans.parent = mParent;
            mTrans.localPosition = Vector3.zero;

            if(DropEvent != null)
                DropEvent(this, EventArgs.Empty);
            return;
        }

        var dropSlot = surface.transform;
        // Dropping on the trash slot discards the stack unless it is a selected weapon. A selected
        // weapon falls through to the swap or place logic below.
        if(!PlayerInventory.Singleton.DisableTrash && dropSlot == PlayerInventory.Singleton.TrashSlot)
        {
            mTrans.parent = mParent;
            if(!(_Stack.ItemStack.TheItem is WeaponViewModel) || !_Stack.ItemStack.IsSelected)
            {
                PlayerInventory.Singleton.QueueDiscard(_Stack);
                if(DropEvent != null)
                    DropEvent(this, EventArgs.Empty);
                return;
            }
        }

        var otherStack = surface.GetComponent<ItemStackGUI>();
        if(null != otherStack)
        {
            mTrans.parent = mParent;
            PlayerInventory.Singleton.Swap(_Stack, otherStack);
        }
        else
        {
            // GetSlotIndex gives -1 for a surface that is not an inventory slot, and the item then
            // returns to its old parent.
            var index = PlayerInventory.Singleton.GetSlotIndex(dropSlot);
            if(index > -1)
            {
                PlayerInventory.Singleton.Place(mTrans, index);
                if(_Stack.ItemStack.Quantity < 1 && _Stack.ItemStack.FavoriteIndex < 0)
                    _Stack.ItemStack.Quantity--;
            }
            else
            {
                mTrans.parent = mParent;
            }
        }

        mTrans.localPosition = Vector3.zero;

        if(DropEvent != null)
            DropEvent(this, EventArgs.Empty);
    }
}
