/*
 * A buff that shifts the target's physical, fire and ice resistances by fractional amounts while
 * it is active, and describes itself as a localized, comma-joined list of those shifts. Begin adds
 * each amount through ModifyResistance and End subtracts the same amounts. The three values must
 * therefore stay unchanged between Begin and End, or the target keeps a leftover shift.
 */
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public class AffinityBuffViewModel : BuffViewModel
{
	public readonly P<float> _ResistPhysicalProperty = new P<float>();

	public readonly P<float> _ResistFireProperty = new P<float>();

	public readonly P<float> _ResistIceProperty = new P<float>();
	
	public virtual float ResistPhysical
	{
		get { return _ResistPhysicalProperty.Value; }
		set
		{
			_ResistPhysicalProperty.Value = value;
		}
	}
	
	public virtual float ResistFire
	{
		get { return _ResistFireProperty.Value; }
		set
		{
			_ResistFireProperty.Value = value;
		}
	}
	
	public virtual float ResistIce
	{
		get { return _ResistIceProperty.Value; }
		set
		{
			_ResistIceProperty.Value = value;
		}
	}

	public override string Details
    {
        get
        {
            string baseStr = HBLocalization.GetLocalText("buff_resist");

            // An affinity whose value is approximately zero contributes an empty entry, so it
            // drops out of the text.
            string phys = Mathf.Approximately(ResistPhysical, 0f) ? string.Empty : string.Format(baseStr, ToPercentage(ResistPhysical), HBLocalization.GetLocalText(HBLocalization.AffinityToID(Affinity.Physical)));
            string fire = Mathf.Approximately(ResistFire, 0f) ? string.Empty : string.Format(baseStr, ToPercentage(ResistFire), HBLocalization.GetLocalText(HBLocalization.AffinityToID(Affinity.Fire)));
            string ice = Mathf.Approximately(ResistIce, 0f) ? string.Empty : string.Format(baseStr, ToPercentage(ResistIce), HBLocalization.GetLocalText(HBLocalization.AffinityToID(Affinity.Ice)));

            string[] statStrs = new string[] { phys, fire, ice };

            // A non-empty entry gets a trailing comma only when some later entry is also
            // non-empty. For example, with phys and ice set and fire zero, the parts become "phys,
            // ", "" and "ice", which join without a stray separator.
            for (int i = 0; i < statStrs.Length - 1; ++i)
            {
                if (string.Empty != statStrs[i])
                {
                    for (int j = i; j < statStrs.Length - 1; ++j)
                    {
                        if (string.Empty != statStrs[j + 1])
                        {
                            statStrs[i] = string.Format("{0}, ", statStrs[i]);
                            break;
                        }
                    }
                }
            }

            // The string array is passed as the params argument list, so its three entries fill
            // the three slots in order.
            string final = string.Format("{0}{1}{2}", statStrs);

            // The buff's own duration text follows after a space. It may be empty when there is no
            // positive duration.
            return string.Format("{0} {1}", final, base.Details);
        }
    }

    /// <summary>
    /// Scales a fraction to a one-decimal percentage and puts a plus sign only on positive values.
    /// For example, 0.25 gives "+25.0%", and -0.1 gives "-10.0%" because the minus comes from the
    /// number itself.
    /// </summary>
    protected string ToPercentage(float value)
    {
        string pre = value > 0f ? "+" : string.Empty;
        return string.Format("{0}{1:F1}%", pre, value * 100f);
    }

	protected override void Begin()
    {
        // With no target neither method touches resistances. Both skip the same way, which keeps
        // Begin and End balanced.
        if (null == Target)
        {
            return;
        }

        Target.ModifyResistance(Affinity.Physical, ResistPhysical);
        Target.ModifyResistance(Affinity.Fire, ResistFire);
        Target.ModifyResistance(Affinity.Ice, ResistIce);

        base.Begin();
    }

	protected override void End()
    {
        if (null == Target)
        {
            return;
        }

        // The negated amounts undo exactly what Begin added.
        Target.ModifyResistance(Affinity.Physical, -ResistPhysical);
        Target.ModifyResistance(Affinity.Fire, -ResistFire);
        Target.ModifyResistance(Affinity.Ice, -ResistIce);

        base.End();
    }
}
