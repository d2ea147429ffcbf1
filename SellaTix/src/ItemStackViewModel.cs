/*
 * A stack of one item in an inventory. It holds the item, the quantity, a favorite slot index and
 * the selection state as observable properties, plus use and drop commands that callers assign,
 * with no logic of its own. Owner is a plain field for the entity holding the stack.
 */
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public class ItemStackViewModel : ViewModel
{
	public readonly P<ItemViewModel> _TheItemProperty = new P<ItemViewModel>();

	public readonly P<int> _QuantityProperty = new P<int>();

	public readonly P<int> _FavoriteIndexProperty = new P<int>();

	public readonly P<bool> _IsSelectedProperty = new P<bool>();
	
	private ICommand _Use;

	private ICommand _Drop;
	
	public EntityViewModel Owner;
	
	public virtual ItemViewModel TheItem
	{
		get { return _TheItemProperty.Value; }
		set
		{
			_TheItemProperty.Value = value;
		}
	}
	
	public virtual int Quantity
	{
		get { return _QuantityProperty.Value; }
		set
		{
			_QuantityProperty.Value = value;
		}
	}
	
	public virtual int FavoriteIndex
	{
		get { return _FavoriteIndexProperty.Value; }
		set
		{
			_FavoriteIndexProperty.Value = value;
		}
	}
	
	public virtual bool IsSelected
	{
		get { return _IsSelectedProperty.Value; }
		set
		{
			_IsSelectedProperty.Value = value;
		}
	}
	
	public virtual ICommand Use
	{
		get { return _Use; }
		set
		{
			_Use = value;
		}
	}
	
	public virtual ICommand Drop
	{
		get { return _Drop; }
		set
		{
			_Drop = value;
		}
	}
}
