/*
 * Lists the items for sale as selectable entries and runs a two-step purchase with coins or gems.
 * Populate builds one StoreEntryGUI per item and subscribes OnEntrySelected, which stores the
 * chosen entry in _PendingPurchase and shows its description. A coin or gem button calls
 * QueueCoinPurchase or QueueGemPurchase. Their checks either show a timed message or open a
 * confirmation dialog, which ConfirmPurchase or CancelPurchase then closes. Currency changes
 * refresh every entry's labels while the view is active, and OnEnable catches up on changes made
 * while it was not.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using HeavyDutyInspector;

public class GameStoreView : BaseGameViewBase
{
	private const float MSG_DURATION = 3.0f;
	protected string msgNoSelect;
	protected string msgNoCoins;
	protected string msgNoGems;
	protected string msgOwned;
	protected string msgSuccess;

	[SerializeField]
	protected UIScrollView _Scroll;
	[SerializeField]
	protected UITable _Table;
	[SerializeField]
	protected UILabel _DescriptionLabel;
	[SerializeField]
	protected UILabel _InfoMessage;
	[SerializeField]
	protected UIWidget[] _CoinButton;
	[SerializeField]
	protected UIWidget[] _GemButton;
	[SerializeField]
	protected GameObject _PurchaseDialog;
	[SerializeField]
	protected UILabel _PurchaseLabel;
	[SerializeField]
	protected UILabel _PurchaseAmount;
	[SerializeField]
	protected GameObject _PurchaseIconCoin;
	[SerializeField]
	protected GameObject _PurchaseIconGem;

	/// <summary>
	/// Holds the entries created by Populate, cheapest coin cost first; Clear destroys their
	/// GameObjects and empties the list.
	/// </summary>
	protected List<StoreEntryGUI> _Entries;
	/// <summary>
	/// The selected entry stays set after a purchase or a cancel, so a second purchase can be
	/// queued without selecting again.
	/// </summary>
	protected StoreEntryGUI _PendingPurchase;
	/// <summary>
	/// Set by whichever Queue method opened the dialog; the dialog text and ConfirmPurchase read it
	/// to pick the currency to show and charge.
	/// </summary>
	protected bool _UsingGems;
	/// <summary>
	/// A new selection sets this to end a running WaitSelect early, so the new description replaces
	/// a status message at once.
	/// </summary>
	protected bool _SelectionChanged;

#region Base
	public override void Bind()
	{
		base.Bind();
	}

	protected void OnEntrySelected(object sender, EventArgs e)
	{
		StoreEntryGUI item = sender as StoreEntryGUI;
		// Selecting the current entry again does nothing, so a message that is showing is not cut
		// short.
		if (item == _PendingPurchase)
			return;

		_SelectionChanged = true;
		_PendingPurchase = item;

		foreach (StoreEntryGUI entry in _Entries)
		{
			if (entry != item)
				entry.Deselect();
		}

		string desc = string.Format("{0}\n{1}",
		                            HBLocalization.GetLocalText(HBLocalization.ItemDescToID(item.ListedItem.Name)),
		                            item.ListedItem.Details);
		_DescriptionLabel.text = desc;

		// A button is greyed, not disabled, when the item has no price in that currency;
		// VerifyCoins and VerifyGems then refuse the purchase silently.
		foreach (UIWidget button in _CoinButton)
		{
			button.color = item.ListedItem.Cost > 0 ? Color.white : Color.gray;
		}

		foreach (UIWidget button in _GemButton)
		{
			button.color = item.ListedItem.GemCost > 0 ? Color.white : Color.gray;
		}
	}
#endregion

#region Base Hooks
	public override void GameStateChanged(GameStates value)
	{
		switch (value)
		{
		case GameStates.Shutdown:
			// Closing the dialog on shutdown also releases the HUD panel and tab blocks that the
			// dialog set.
			CancelPurchase();
			break;
		}

		base.GameStateChanged(value);
	}
#endregion

#region Base Listeners
	public override void CashChanged(int value)
	{
		base.CashChanged(value);
		// While the store is inactive its labels are left stale here and refreshed by OnEnable.
		if (gameObject.activeSelf)
			UpdateCosts();
	}

	public override void GemsChanged(int value)
	{
		base.GemsChanged(value);
		if (gameObject.activeSelf)
			UpdateCosts();
	}
#endregion

#region Mono
	public override void Awake()
	{
		base.Awake();

		_Entries = new List<StoreEntryGUI>();

		msgNoSelect = HBLocalization.GetLocalText("store_noselect");
		msgNoCoins = HBLocalization.GetLocalText("store_nocoins");
		msgNoGems = HBLocalization.GetLocalText("store_nogems");
		msgOwned = HBLocalization.GetLocalText("store_owned");
		msgSuccess = HBLocalization.GetLocalText("store_success");
	}

	public override void Start()
	{
		base.Start();

		Populate();
	}

	public override void OnDisable()
	{
		// Deactivating the GameObject stops its coroutines, so a DisplayMessage cut off mid-wait
		// never restores the labels itself; this resets them.
		_InfoMessage.gameObject.SetActive(false);
		_DescriptionLabel.gameObject.SetActive(true);

		base.OnDisable();	// Must pipe down the chain at the end
	}

	public override void OnEnable()
	{
		base.OnEnable();

		UpdateCosts();
	}
#endregion

#region Actions
	public void Populate()
	{
		Clear();

		// Sorting a copy leaves the order of ItemsForSale untouched; the cheapest coin cost comes
		// first.
		List<ItemViewBase> itemQueue = new List<ItemViewBase>(SingleResource<ResourceMap>.Singleton.ItemsForSale);
		itemQueue.Sort( (a, b) => { return a._Cost.CompareTo(b._Cost); } );

		int itemCount = itemQueue.Count;
		GameObject prefab = Resources.Load<GameObject>("NGUI/StoreEntry");
		for (int i = 0; i < itemCount; ++i)
		{
			GameObject storeEntry = NGUITools.AddChild(_Table.gameObject, prefab);

			if (null != _Scroll)
			{	// HACK: Allow all entries to drag the scrollbar
				UIDragScrollView dragView = storeEntry.AddComponent<UIDragScrollView>();
				dragView.scrollView = _Scroll;
			}
			
			// A temporary copy of the item view, placed at (100, 100, 100), exists only to read
			// its Item and sprite name, and is destroyed once the entry holds them.
			ItemViewBase itemSample = Instantiate(itemQueue[i], Vector3.one * 100.0f, Quaternion.identity) as ItemViewBase;
			StoreEntryGUI entryGUI = storeEntry.GetComponent<StoreEntryGUI>();
			entryGUI.ListedItem = itemSample.Item;
			entryGUI.UISpriteName = itemSample._UISpriteName;
			entryGUI.EventSelected += OnEntrySelected;
			_Entries.Add(entryGUI);
			entryGUI.UpdateLabels(BaseGame.Cash, BaseGame.Gems);
			Destroy(itemSample.gameObject);
		}

		// New entries are laid out in one pass after all of them are added.
		_Table.Reposition();
	}

	public void Clear()
	{
		foreach (StoreEntryGUI entry in _Entries)
		{
			Destroy(entry.gameObject);
		}

		_Entries.Clear();
	}
	
	public void UpdateCosts()
	{
		foreach (StoreEntryGUI entry in _Entries)
		{
			entry.UpdateLabels(BaseGame.Cash, BaseGame.Gems);
		}
	}

	public bool CheckFunds(ItemViewBase item)
	{
		if (item._Cost > BaseGame.Cash)
			return false;
		
		return true;
	}

	public void QueueCoinPurchase()
	{
		// VerifySelection runs first because the later checks read _PendingPurchase without a null
		// test; || stops at the first failure, so only one message shows.
		if (!VerifySelection() || !VerifyCapacity() || !VerifyCoins())
			return;

		_UsingGems = false;
		DisplayPurchaseDialog(true);
	}

	public void QueueGemPurchase()
	{
		if (!VerifySelection() || !VerifyCapacity() || !VerifyGems())
			return;

		_UsingGems = true;
		DisplayPurchaseDialog(true);
	}

	public void ConfirmPurchase()
	{
		// A real item is spawned by the entry's name at (-100, -100, -100) and handed to the local
		// player. Currency is charged only if the spawn returned an item, but the dialog closes
		// either way.
		ItemViewBase item = SpawnManager.SpawnItem(SingleResource<ResourceMap>.Singleton.ItemsByName[_PendingPurchase.ListedItem.Name],
		                                           Vector3.one * -100.0f);

		// Nab it
		if (null != item)
		{
			GameSceneManager mgr = GameManager.ActiveSceneManager as GameSceneManager;

			if (_UsingGems)
			{
				BaseGame.Gems -= _PendingPurchase.ListedItem.GemCost;
				mgr.AchievementsController.Achievements.GemsSpent += _PendingPurchase.ListedItem.GemCost;
			}
			else
			{
				BaseGame.Cash -= _PendingPurchase.ListedItem.Cost;
				mgr.AchievementsController.Achievements.GoldSpent += _PendingPurchase.ListedItem.Cost;
			}

			item.ExecutePickUp(BaseGame.LocalPlayer);

			StartCoroutine(DisplayMessage(msgSuccess, MSG_DURATION));
		}

		DisplayPurchaseDialog(false);
	}

	public void CancelPurchase()
	{
		DisplayPurchaseDialog(false);
	}

	protected void DisplayPurchaseDialog(bool active)
	{
		if (active)
		{
			_PurchaseLabel.text = string.Format(HBLocalization.GetLocalText("store_buy"),
			                                    HBLocalization.GetLocalText(HBLocalization.ItemNameToID(_PendingPurchase.ListedItem.Name)));
			// N0 adds group separators and drops decimals, so a cost of 1500 shows as "- 1,500" in
			// an English culture.
			_PurchaseAmount.text = string.Format("- {0:N0}", _UsingGems ? _PendingPurchase.ListedItem.GemCost : _PendingPurchase.ListedItem.Cost);
			_PurchaseIconCoin.SetActive(!_UsingGems);
			_PurchaseIconGem.SetActive(_UsingGems);
		}

		_PurchaseDialog.SetActive(active);
		// The HUD panels and tabs stay blocked while the dialog is open; every close path comes
		// through here with false to release them.
		PlayerHUD.Singleton.BlockPanels(active);
		PlayerHUD.Singleton.BlockTabs(active);
	}

	protected IEnumerator DisplayMessage(string msg, float duration)
	{
		_DescriptionLabel.gameObject.SetActive(false);
		_InfoMessage.text = msg;
		_InfoMessage.gameObject.SetActive(true);

		// The nested wait ends when the duration runs out or when the player picks another entry,
		// whichever comes first.
		yield return StartCoroutine(WaitSelect(duration));

		_InfoMessage.gameObject.SetActive(false);
		_DescriptionLabel.gameObject.SetActive(true);
	}

	protected IEnumerator WaitSelect(float duration)
	{
		float timer = duration;
		// The flag is cleared first so that only a selection made during this wait ends it early;
		// on timeout the loop sets the flag itself to exit. At 60 fps a 3-second wait lasts about
		// 180 frames.
		_SelectionChanged = false;

		while (!_SelectionChanged)
		{
			if (timer > 0.0f)
			{
				timer -= Time.deltaTime;
				yield return null;
			}
			else
			{
				_SelectionChanged = true;
			}
		}
	}

	protected bool VerifySelection()
	{
		if (null != _PendingPurchase)
			return true;
		
		StartCoroutine(DisplayMessage(msgNoSelect, MSG_DURATION));
		return false;
	}

	protected bool VerifyCapacity()
	{
		// Only weapons are limited: a weapon already held under the same name blocks the purchase,
		// while other item types can be bought again.
		if (_PendingPurchase.ListedItem is WeaponViewModel &&
		    null != BaseGame.LocalPlayer.GetStack(_PendingPurchase.ListedItem.Name))
		{
			StartCoroutine(DisplayMessage(msgOwned, MSG_DURATION));
			return false;
		}
		
		return true;
	}

	protected bool VerifyCoins()
	{
		// An item with no coin price is refused without a message; the greyed button is the only
		// cue.
		if (_PendingPurchase.ListedItem.Cost < 1)
			return false;

		if (BaseGame.Cash < _PendingPurchase.ListedItem.Cost)
		{
			StartCoroutine(DisplayMessage(msgNoCoins, MSG_DURATION));
			return false;
		}
		
		return true;
	}

	protected bool VerifyGems()
	{
		if (_PendingPurchase.ListedItem.GemCost < 1)
			return false;

		if (BaseGame.Gems < _PendingPurchase.ListedItem.GemCost)
		{
			StartCoroutine(DisplayMessage(msgNoGems, MSG_DURATION));
			return false;
		}
		
		return true;
	}
#endregion
}
