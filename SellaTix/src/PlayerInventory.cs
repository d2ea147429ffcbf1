/*
 * Lays out the player's item stacks in a grid of slot transforms and keeps each stack's
 * FavoriteIndex in step with where it sits; the last slot of each four-slot row is the favorites
 * column. Init, run from Bind, collects and sorts the slots and registers the static Singleton.
 * InventoryAdded and Sort both go through AutoPlace and Place, and Place can push a displaced
 * occupant back into AutoPlace. Weapon stacks are tracked separately so the selected weapon can be
 * marked and another equipped after a discard. Discarding takes two steps: QueueDiscard parks a
 * stack in the trash, then ConfirmDiscard or CancelDiscard settles it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInventory : PlayerViewBase 
{
	/// <summary>
	/// Slots per row; the favorites column is the last slot of each row.
	/// </summary>
	private const int FAVORITES_COLUMN = 4;
	public bool DisableTrash;
	protected List<Transform> _InventorySlots;
	/// <summary>
	/// Stacks whose item is a weapon, kept in the order they were added; EquipAny picks the first.
	/// </summary>
	protected List<ItemStackGUI> _Weapons;
	[SerializeField]
	protected UILabel _PickupInfo;
	[SerializeField]
	protected UISequence _PickupAnim;
	[SerializeField]
	protected Transform _Trash;
	[SerializeField]
	protected GameObject _TrashDialog;
	protected ItemStackGUI _PendingDiscard;
	/// <summary>
	/// Highest widget depth given to any placed item so far; only Place writes it, and only to
	/// raise it.
	/// </summary>
	protected int _ItemDepth;
	private static PlayerInventory _Instance;
	/// <summary>
	/// Running pickup fade, kept so a new pickup can stop it before starting another.
	/// </summary>
	protected IEnumerator _FadePickupLoop;

	public override void Bind()
	{
		base.Bind();
		Init();
	}

	public static PlayerInventory Singleton {
		get { return _Instance; }
	}

	public Transform TrashSlot {
		get { return _Trash; }
	}
	
	public override void StateChanged (States value)
	{
		switch (value) {
		case States.Dead:
			DisplayDeath(true);
			break;
		default:
			DisplayDeath(false);
			break;
		}
		base.StateChanged (value);
	}
	
	public override void WeaponChanged (WeaponViewModel value)
	{
		if (value == null) {
			return;
		}
		foreach (ItemStackGUI stack in _Weapons) {
			// Flags only the stack that holds the newly equipped weapon; a null weapon returns
			// early and leaves the previous flags as they were.
			stack.ItemStack.IsSelected = stack.ItemStack.TheItem == value;
		}
	}


	public override ViewBase CreateInventoryView (ItemStackViewModel itemStack)
	{
		ViewBase view = _InventoryContainer.InstantiateView("NGUI/ItemStack", itemStack);
		
		return view;
	}

	public override void InventoryAdded (ItemStackViewBase itemStack)
	{
		base.InventoryAdded (itemStack);

		bool isWeapon = itemStack.ItemStack.TheItem is WeaponViewModel;
		if (isWeapon) {
			_Weapons.Add(itemStack as ItemStackGUI);
		}
		else if ((_InventoryList.Count - _Weapons.Count) < 2) {
			UISelectable newitem = itemStack.GetComponent<UISelectable>();
			if (null != newitem && newitem.gameObject.activeInHierarchy) {
				newitem.Select();
			}
		}

		if (null == _InventoryContainer) {
			return;
		}
		
		// A saved favorite returns to its favorites slot; other stacks take a free slot.
		AutoPlace(itemStack.transform, itemStack.ItemStack.FavoriteIndex);
	}

	public override void OnDestroy()
	{
		_Instance = null;
		base.OnDestroy ();
	}

	public void Init()
	{
		_Instance = this;
		_Weapons = new List<ItemStackGUI>();
		_InventorySlots = new List<Transform>();
		int numchildren = _InventoryContainer.childCount;
		for (int i = 0; i < numchildren; i++) {
			_InventorySlots.Add(_InventoryContainer.GetChild(i));
		}
		// Slot indices follow a string comparison of the child names rather than hierarchy order,
		// so the slot names decide the grid layout.
		_InventorySlots.Sort((s1, s2) => { return string.Compare(s1.gameObject.name, s2.gameObject.name); });
	}
	
	public static int FavoriteToSlot(int favIndex)
	{
		// Example: favorite 0 maps to slot 3 and favorite 2 maps to slot 11.
		return ((favIndex) * FAVORITES_COLUMN) + FAVORITES_COLUMN - 1;
	}
	
	public static int SlotToFavorite(int slotIndex)
	{
		// Inverse of FavoriteToSlot: slot 7 gives (7+1)%4 == 0, so favorite 1; slot 5 is not in
		// the favorites column and gives -1.
		if (slotIndex < 0 || (((slotIndex + 1) % FAVORITES_COLUMN) != 0)) {
			return -1;
		}
		return slotIndex / FAVORITES_COLUMN;
	}
	
	public void Sort()
	{
		ItemStackGUI[] stacks = _InventoryContainer.GetComponentsInChildren<ItemStackGUI>(true);

		ItemStackGUI[] nofavorites = stacks.Where(x => x.ItemStack.FavoriteIndex < 0).ToArray();
		ItemStackGUI[] weapons = nofavorites.Where(x => x.ItemStack.TheItem is WeaponViewModel).ToArray();
		foreach (ItemStackGUI stack in nofavorites) {
			// Moving every non-favorite up to the container empties their slots, so AutoPlace sees
			// those slots as free; favorites stay where they are.
			stack.transform.parent = _InventoryContainer;
		}
		foreach (ItemStackGUI stack in weapons) {
			// Weapons are placed before other items, so they fill the earliest free slots.
			AutoPlace(stack.transform, -1);
		}

		nofavorites = nofavorites.Except(weapons).ToArray();
		foreach (ItemStackGUI stack in nofavorites) {
			AutoPlace(stack.transform, -1);
		}
	}

	public void AutoPlace(Transform xform, int favIndex)
	{
		int numslots = _InventorySlots.Count;
		
		if (favIndex >= 0) {
			int toslot = FavoriteToSlot(favIndex);
			Place(xform, toslot);
			return;
		}

		ItemStackGUI stack = xform.GetComponent<ItemStackGUI>();
		if (null != stack) {
			if (!(stack.ItemStack.TheItem is WeaponViewModel)) {
				// Non-weapon stacks first try the favorites column (slots 3, 7, 11, ...). Landing
				// there makes them a favorite, because Place sets FavoriteIndex from the slot.
				for (int i = FAVORITES_COLUMN - 1; i < numslots; i+=FAVORITES_COLUMN) {
					if (_InventorySlots[i].childCount < 1) {
						Place(xform, i);
						return;
					}
				}
			}
		}
		
		// Fallback is the first empty slot in sorted order; if no slot is empty, the transform is
		// left where it is.
		for (int i = 0; i < numslots; i++) {
			if (_InventorySlots[i].childCount < 1) {
				Place(xform, i);
				return;
			}
		}
	}

	public void Place(Transform xform, int index)
	{
		Transform slot = _InventorySlots[index];
		ItemStackGUI newstack = xform.GetComponent<ItemStackGUI>();
		ItemStackGUI existing = slot.GetComponentInChildren<ItemStackGUI>();
		if (null != newstack) {
			// The new stack's favorite status always follows the slot it moves into.
			newstack.ItemStack.FavoriteIndex = SlotToFavorite(index);
			if (null != existing) {
				// The displaced stack loses its favorite and is placed again. It is still a child
				// of this slot at this point, so AutoPlace will not choose this slot for it.
				existing.ItemStack.FavoriteIndex = -1;
				AutoPlace(existing.transform, existing.ItemStack.FavoriteIndex);
			}
		}

		xform.parent = slot;
		xform.localScale = Vector3.one;
		xform.localPosition = Vector3.zero;
		UIWidget uislot = slot.GetComponent<UIWidget>();
		UIWidget uiitem = xform.GetComponent<UIWidget>();
		if (null != uislot && null != uiitem) {
			// One above the slot's depth, so the item draws over its slot.
			uiitem.depth = uislot.depth + 1;
			if (uiitem.depth > _ItemDepth) {
				_ItemDepth = uiitem.depth;
			}
		}
	}
	
	public void Swap(ItemStackGUI stack1, ItemStackGUI stack2)
	{
		Transform s1xform = stack1.transform;
		Transform s2xform = stack2.transform;
		int s1fav = stack1.ItemStack.FavoriteIndex;
		stack1.ItemStack.FavoriteIndex = stack2.ItemStack.FavoriteIndex;
		stack2.ItemStack.FavoriteIndex = s1fav;
		Transform s1parent = stack1.transform.parent;
		// Swaps both the favorite indices and the parents, so each stack takes the other's slot
		// and favorite status; unlike Place, scale and depth are left as they were.
		s1xform.parent = s2xform.parent;
		s2xform.parent = s1parent;
		s1xform.localPosition = Vector3.zero;
		s2xform.localPosition = Vector3.zero;
		// Tells NGUI that the parents changed, so the widgets pick up their new hierarchy.
		NGUITools.MarkParentAsChanged(s1xform.gameObject);
		NGUITools.MarkParentAsChanged(s2xform.gameObject);
	}

	public ItemStackViewBase FindStack(string itemName)
	{
		// Returns the first stack whose item name matches exactly, or null when there is none.
		foreach (var stack in _InventoryList) {
			if (string.Equals(itemName, stack.ItemStack.TheItem.Name)) {
				return stack;
			}
		}
		return null;
	}

	public IEnumerable<ItemStackGUI> GetStacks()
	{
		// Every entry in _InventoryList must be an ItemStackGUI; otherwise Cast throws when the
		// result is enumerated.
		return _InventoryList.Cast<ItemStackGUI>();
	}

	public IEnumerable<ItemStackGUI> GetFavorites()
	{
		var stacks = GetStacks();
		// The filter is lazy and runs in _InventoryList order each time it is enumerated, unlike
		// GetFavoritesInOrder, which follows slot order.
		var favorites = stacks.Where(x => x.ItemStack.FavoriteIndex >= 0);
		return favorites;
	}

	public List<ItemStackGUI> GetStacksInOrder()
	{
		var list = new List<ItemStackGUI>();
		int numSlots = _InventorySlots.Count;
		for (int i = 0; i < numSlots; i++) {
			// Empty slots are skipped, so positions in the list do not match slot indices.
			ItemStackGUI stack = _InventorySlots[i].GetComponentInChildren<ItemStackGUI>();
			if (null != stack) {
				list.Add(stack);
			}
		}
		return list;
	}

	public List<ItemStackGUI> GetFavoritesInOrder()
	{
		var list = GetStacksInOrder();
		
		var favorites = new List<ItemStackGUI>();
		int numStacks = list.Count;
		for (int i = 0; i < numStacks; i++) {
			ItemStackGUI stack = list[i];
			if (stack.ItemStack.FavoriteIndex >= 0) {
				favorites.Add(stack);
			}
		}
		return favorites;
	}

	public Transform GetSlot(int index)
	{
		// Indices past the last slot give null.
		if (index < _InventorySlots.Count) {
			return _InventorySlots[index];
		}
		return null;
	}

	public int GetSlotIndex(Transform xform)
	{
		// Returns -1 for any transform that is not itself a slot, such as a stack inside one.
		return _InventorySlots.IndexOf(xform);
	}

	public void EquipAny()
	{
		if (_Weapons.Count > 0) {
			// Activates the first tracked weapon for the player; with no weapons this does
			// nothing.
			ExecuteCommand(_Weapons[0].ItemStack.TheItem.Activate, Player);
		}
	}

	public void QueueDiscard(ItemStackGUI stack)
	{
		// Panels and tabs are blocked only when a confirmation dialog exists, but ConfirmDiscard
		// and CancelDiscard unblock them in every case.
		if (null != _TrashDialog) {
			_TrashDialog.SetActive(true);
			PlayerHUD.Singleton.BlockPanels(true);
			PlayerHUD.Singleton.BlockTabs(true);
		}
		// The stack is shown over the trash, and its collider is turned off so it cannot be
		// dragged while the choice is pending.
		stack.transform.position = TrashSlot.position;
		stack.GetComponent<Collider2D>().enabled = false;
		_PendingDiscard = stack;
	}

	public void ConfirmDiscard()
	{
		if (null != _TrashDialog) {
			_TrashDialog.SetActive(false);
		}
		PlayerHUD.Singleton.BlockPanels(false);
		PlayerHUD.Singleton.BlockTabs(false);

		// Needs a prior QueueDiscard so that _PendingDiscard is set. A discarded weapon leaves the
		// weapon list first, so if it was selected, EquipAny equips a different one.
		if (_PendingDiscard.ItemStack.TheItem is WeaponViewModel) {
			_Weapons.Remove(_PendingDiscard);
			if (_PendingDiscard.ItemStack.IsSelected) {
				EquipAny();
			}
		}

		_PendingDiscard.ItemStack.FavoriteIndex = -1;
		
		_PendingDiscard.ItemStack.Quantity = -1;
		_PendingDiscard = null;
	}

	public void CancelDiscard()
	{
		if (null != _TrashDialog) {
			_TrashDialog.SetActive(false);
		}
		PlayerHUD.Singleton.BlockPanels(false);
		PlayerHUD.Singleton.BlockTabs(false);
		
		// Snaps the stack back to the origin of its slot and makes it draggable again.
		_PendingDiscard.transform.localPosition = Vector3.zero;
		_PendingDiscard.GetComponent<Collider2D>().enabled = true;
		_PendingDiscard = null;
	}

	protected void DisplayDeath(bool active)
	{
		// Only death does anything here; any other state leaves things unchanged.
		if (active && null != _TrashDialog) {
			_TrashDialog.SetActive(false);
		}
		// A discard still waiting in the trash is called off, so the stack, panels and tabs are freed.
		if (active && null != _PendingDiscard) {
			CancelDiscard();
		}
	}

	public void DisplayPickup(string itemName)
	{
		_PickupInfo.text = string.Format("+ {0}", itemName);
		// Stopping the earlier fade lets a quick second pickup restart the animation instead of
		// running two fades at once. The coroutines run on the active scene manager, not on this
		// view.
		if (null != _FadePickupLoop) {
			GameManager.ActiveSceneManager.StopCoroutine(_FadePickupLoop);
		}
		_FadePickupLoop = FadePickup();
		GameManager.ActiveSceneManager.StartCoroutine(_FadePickupLoop);
	}

	protected IEnumerator FadePickup()
	{
		_PickupAnim.gameObject.SetActive(true);
		_PickupAnim.Reset();
		_PickupAnim.Play();
		// Waits for the sequence to finish before hiding it.
		yield return GameManager.ActiveSceneManager.StartCoroutine(GameTask.WaitFinish(_PickupAnim, null));
		_PickupAnim.gameObject.SetActive(false);
	}
}
