/*
 * A buff that adds flat health, armor, strength and speed amounts to its target and can make the
 * target invulnerable while active. Begin applies the amounts through ModifyStats and End applies
 * their negations, so the values must stay unchanged between the two calls. Details builds a
 * comma-separated localized list of the non-zero parts, with invulnerability first, followed by
 * the base duration text.
 */
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public class StatBuffViewModel : BuffViewModel
{
	public readonly P<int> _HealthProperty = new P<int>();

	public readonly P<int> _ArmorProperty = new P<int>();

	public readonly P<int> _SpeedProperty = new P<int>();

	public readonly P<int> _StrengthProperty = new P<int>();

	public readonly P<bool> _InvulnerabilityProperty = new P<bool>();
	
	public virtual int Health
	{
		get { return _HealthProperty.Value; }
		set
		{
			_HealthProperty.Value = value;
		}
	}
	
	public virtual int Armor
	{
		get { return _ArmorProperty.Value; }
		set
		{
			_ArmorProperty.Value = value;
		}
	}
	
	public virtual int Speed
	{
		get { return _SpeedProperty.Value; }
		set
		{
			_SpeedProperty.Value = value;
		}
	}
	
	public virtual int Strength
	{
		get { return _StrengthProperty.Value; }
		set
		{
			_StrengthProperty.Value = value;
		}
	}
	
	public virtual bool Invulnerability
	{
		get { return _InvulnerabilityProperty.Value; }
		set
		{
			_InvulnerabilityProperty.Value = value;
		}
	}
	
	public override string Details
    {
        get
        {
            string baseStr = HBLocalization.GetLocalText("buff_stat");

            string invul = Invulnerability ? HBLocalization.GetLocalText("term_invul") : string.Empty;
            // A zero stat contributes an empty entry and so drops out of the text.
            string health = (0 == Health) ? string.Empty : string.Format(baseStr, GetPrefix(Health), Health, HBLocalization.GetLocalText("term_health"));
            string armor = (0 == Armor) ? string.Empty : string.Format(baseStr, GetPrefix(Armor), Armor, HBLocalization.GetLocalText("term_armor"));
            string str = (0 == Strength) ? string.Empty : string.Format(baseStr, GetPrefix(Strength), Strength, HBLocalization.GetLocalText("term_strength"));
            string spd = (0 == Speed) ? string.Empty : string.Format(baseStr, GetPrefix(Speed), Speed, HBLocalization.GetLocalText("term_speed"));

            string[] statStrs = new string[] { invul, health, armor, str, spd };

            // A non-empty entry gets a trailing comma only when a later entry is non-empty. For
            // example, with only armor and speed set, the parts read "armor, " and "speed".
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

            // The five-entry array fills the five format slots in order, and empty entries add
            // nothing.
            string final = string.Format("{0}{1}{2}{3}{4}", statStrs);

            return string.Format("{0} {1}", final, base.Details);
        }
    }

    /// <summary>
    /// Negative values already carry their minus sign, so only positive values get a prefix.
    /// </summary>
    protected string GetPrefix(int value)
    {
        return value > 0 ? "+" : string.Empty;
    }

    protected override void Begin()
    {
        // Without a target the buff changes nothing. End skips in the same case, which keeps the
        // pair balanced.
        if (null == Target)
        {
            return;
        }

        Target.ModifyStats(Health, Armor, Strength, Speed);

        // The flag is set only when this buff grants invulnerability.
        if (Invulnerability)
        {
            Target.IsInvulnerable = true;
        }

        base.Begin();
    }

    protected override void End()
    {
        if (null == Target)
        {
            return;
        }

        Target.ModifyStats(-Health, -Armor, -Strength, -Speed);

        // Clears the flag outright when this buff ends, rather than counting how many buffs
        // granted it.
        if (Invulnerability)
        {
            Target.IsInvulnerable = false;
        }

        base.End();
    }
}
