/*
 * Equipment with a Strength bonus, a sprite and per-affinity damage amounts. Details lists the
 * non-zero damages separated by commas, then the buff lines on the following line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[DiagramInfo("DungeonCrawler")]
public class WeaponViewModel : EquipmentViewModel
{
	public readonly P<int> _StrengthProperty = new P<int>();

	public Sprite VSprite;

    /// <summary>
    /// Null until ResetAffinities runs or a caller assigns it, and Details enumerates it.
    /// </summary>
    public Dictionary<Affinity, int> DamageTypes;
	
	public virtual int Strength
	{
		get { return _StrengthProperty.Value; }
		set
		{
			_StrengthProperty.Value = value;
		}
	}
	
	public override string Details
    {
        get
        {
            List<string> damageTexts = new List<string>();
            foreach (KeyValuePair<Affinity, int> kvp in DamageTypes)
            {
                if (kvp.Value != 0)
                {
                    // The affinity is formatted by its enum name, not by a localized term.
                    damageTexts.Add(string.Format(HBLocalization.GetLocalText("weapon_dmg"), kvp.Value, kvp.Key));
                }
            }

            // A weapon with no non-zero affinity lists no damage.
            string concatDmg = damageTexts.Count > 0 ? damageTexts[0] : string.Empty;

            for (int i = 1; i < damageTexts.Count; ++i)
            {
                concatDmg = string.Format("{0}, {1}", concatDmg, damageTexts[i]);
            }

            // The newline is always present, so a weapon with no damages and no buffs yields "\n".
            return string.Format("{0}\n{1}", concatDmg, base.Details);
        }
    }

    /// <summary>
    /// Replaces the map with one entry per Affinity value, each set to zero. Details then lists no
    /// damage until amounts are set.
    /// </summary>
    public void ResetAffinities()
    {
        DamageTypes = new Dictionary<Affinity, int>();

        Affinity[] affs = System.Enum.GetValues(typeof(Affinity)) as Affinity[];

        foreach (Affinity a in affs)
        {
            DamageTypes[a] = 0;
        }
    }
}
