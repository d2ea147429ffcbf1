/*
 * An item holding a collection of buffs, which describes itself by joining each buff's details on
 * separate lines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[DiagramInfo("DungeonCrawler")]
public class EquipmentViewModel : ItemViewModel
{
	public readonly ModelCollection<BuffViewModel> _BuffsProperty = new ModelCollection<BuffViewModel>();

	public virtual ICollection<BuffViewModel> Buffs
	{
		get { return _BuffsProperty; }
		set
		{
			// Replaces the collection's contents with a list copy of the given sequence. A null
			// value throws inside ToList.
			_BuffsProperty.Value = value.ToList();
		}
	}

	public override string Details
    {
        get
        {
            // Equipment with no buffs has no description.
            if (Buffs.Count < 1)
            {
                return string.Empty;
            }

            int len = Buffs.Count;

            string[] strs = new string[len];

            int i = 0;
            foreach (BuffViewModel b in Buffs)
            {
                strs[i] = b.Details;
                i++;
            }

            // Joins the parts with newlines and no trailing newline. For example, two buffs give
            // "a\nb".
            string conc = strs[0];

            for (int j = 1; j < len; ++j)
            {
                conc = string.Format("{0}\n{1}", conc, strs[j]);
            }

            return conc;
        }
    }
}
