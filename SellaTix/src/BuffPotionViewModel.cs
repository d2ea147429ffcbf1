/*
 * An item that wraps a buff. Its description is the buff's details, except for the item named
 * Health Potion, which gets its own text.
 */
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public class BuffPotionViewModel : ItemViewModel
{
	public readonly P<BuffViewModel> _BuffProperty = new P<BuffViewModel>();
	
	public virtual BuffViewModel Buff
	{
		get { return _BuffProperty.Value; }
		set
		{
			_BuffProperty.Value = value;
		}
	}

	public override string Details
    {
        get
        {
            // This branch reads Buff.Duration before the null check below, so a Health Potion
            // needs a non-null Buff.
            if (Name == "Health Potion")
            {
                return string.Format(HBLocalization.GetLocalText("desc_pot_heal"), Buff.Duration);
            }

            return Buff != null ? Buff.Details : base.Details;
        }
    }
}
