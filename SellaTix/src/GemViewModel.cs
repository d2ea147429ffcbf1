/*
 * An item carrying an integer Value in an observable property, with no behaviour of its own.
 */
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public class GemViewModel : ItemViewModel
{
	public readonly P<int> _ValueProperty = new P<int>();
	
	public virtual int Value
	{
		get { return _ValueProperty.Value; }
		set
		{
			_ValueProperty.Value = value;
		}
	}
}
