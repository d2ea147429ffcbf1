using UnityEngine;
using System;

/// <summary>
/// Inventory stack view: icon, quantity and selection highlight of one stack.
/// </summary>
public class ItemStackGUI : ItemStackViewBase
{
	public bool DisableTap;

	[SerializeField]
	protected UISprite _IconSprite = null, _Highlight = null;

	[SerializeField]
	protected UILabel _QuantityLabel = null;

#region EventSelected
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
#endregion

	public override void Bind()
	{
		base.Bind();
		if (null != _IconSprite && null != ItemStack.TheItem)
			_IconSprite.spriteName = ItemStack.TheItem.UISpriteName;
	}

	public override void QuantityChanged(int value)
	{
		if (null != _QuantityLabel)
			_QuantityLabel.text = value.ToString();
	}

	/// <summary>
	/// Deselection also clears the input manager's item when it is this stack, so a used item is
	/// not used again by the next tap.
	/// </summary>
	public override void IsSelectedChanged(bool value)
	{
		if (!value && null != InputManager.Singleton && InputManager.Singleton.SelectedItem == this)
			InputManager.Singleton.SelectedItem = null;

		if (null != _Highlight)
			_Highlight.gameObject.SetActive(value);

		if (null != _EventSelected)
			_EventSelected(this, EventArgs.Empty);
	}

	/// <summary>
	/// A weapon is equipped at once; any other item is toggled as the item to use on the next tap.
	/// </summary>
	protected void OnClick()
	{
		if (DisableTap)
			return;

		if (ItemStack.TheItem is WeaponViewModel)
		{
			if (!ItemStack.IsSelected)
				ExecuteUse();
		}
		else if (ItemStack.IsSelected)
		{
			ItemStack.IsSelected = false;
		}
		else
		{
			InputManager.Singleton.SelectedItem = this;
			ItemStack.IsSelected = true;
		}
	}
}
