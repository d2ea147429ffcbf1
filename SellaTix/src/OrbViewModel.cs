using UnityEngine;

/// <summary>
/// Pickup worth XP experience.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public class OrbViewModel : ItemViewModel
{
	public readonly P<int> _XPProperty = new P<int>();
	
	public virtual int XP
	{
		get { return _XPProperty.Value; }
		set
		{
			_XPProperty.Value = value;
		}
	}
}
