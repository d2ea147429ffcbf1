/*
 * Equipment that adds a KillsRequired count. Its buffs and details come from EquipmentViewModel.
 */
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public class TalismanViewModel : EquipmentViewModel
{
	public readonly P<int> _KillsRequiredProperty = new P<int>();
	
	public virtual int KillsRequired
	{
		get { return _KillsRequiredProperty.Value; }
		set
		{
			_KillsRequiredProperty.Value = value;
		}
	}
}
