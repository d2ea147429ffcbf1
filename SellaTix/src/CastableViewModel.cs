/*
 * An item carrying an Effect string in an observable property, with no behaviour of its own.
 */
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public class CastableViewModel : ItemViewModel
{
	public readonly P<string> _EffectProperty = new P<string>();
	
	public virtual string Effect
	{
		get { return _EffectProperty.Value; }
		set
		{
			_EffectProperty.Value = value;
		}
	}
}
