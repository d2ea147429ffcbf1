using System;
using UnityEngine;

public class StoreEntryGUI : MonoBehaviour 
{
	[SerializeField]
	protected UISprite _IconSprite = null, _Highlight = null;

	[SerializeField]
	protected UILabel _NameLabel = null, _CoinLabel = null, _GemLabel = null;

	protected event EventHandler _EventSelected;
	public event EventHandler EventSelected
	{
		add
		{
			_EventSelected -= value;
			_EventSelected += value;
		}
		remove
		{
			_EventSelected -= value;
		}
	}
	/// <summary>
	/// Both start false, as the price labels start red in the entry prefab, so the first UpdateLabels
	/// call that finds a price affordable turns its label white.
	/// </summary>
	protected bool _AffordCoins = false, _AffordGems = false;

	protected ItemViewModel _ListedItem = null;
	public ItemViewModel ListedItem
	{
		get
		{
			return _ListedItem;
		}
		set {
			// A null value is ignored, and the previous item stays listed.
			if(null != value)
			{
				_ListedItem = value;
				_NameLabel.text = HBLocalization.GetLocalText(HBLocalization.ItemNameToID(value.Name));

				// A price label shows only for a price above zero, so a reused entry drops an old price.
				_CoinLabel.gameObject.SetActive(value.Cost > 0);
				if(value.Cost > 0)
				{
					_CoinLabel.text = string.Format("{0:N0}", value.Cost);
				}
				_GemLabel.gameObject.SetActive(value.GemCost > 0);
				if(value.GemCost > 0)
				{
					_GemLabel.text = string.Format("{0:N0}", value.GemCost);
				}
			}
		}
	}
	public string UISpriteName
	{
		set
		{
			_IconSprite.spriteName = value;
		}
	}

	public void Select ()
	{
		if(null != _Highlight)
		{
			_Highlight.gameObject.SetActive(true);
			_Highlight.color = Color.yellow;
		}

		if(_EventSelected != null)
			_EventSelected(this, EventArgs.Empty);
	}

	public void Deselect ()
	{
		if(null != _Highlight)
		{
			_Highlight.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The label colour only changes when affordability flips: red when the cost is higher than the
	/// balance, white otherwise. ListedItem must already be set.
	/// </summary>
	public void UpdateLabels (int coins, int gems)
	{
		if (coins < _ListedItem.Cost) {
			if(_AffordCoins)
			{
				_AffordCoins = false;
				_CoinLabel.color = Color.red;
			}
		} else {
			if(!_AffordCoins)
			{
				_AffordCoins = true;
				_CoinLabel.color = Color.white;
			}
		}
		
		if (gems < _ListedItem.GemCost) {
			if(_AffordGems)
			{
				_AffordGems = false;
				_GemLabel.color = Color.red;
			}
		} else {
			if(!_AffordGems)
			{
				_AffordGems = true;
				_GemLabel.color = Color.white;
			}
		}
	}
}
