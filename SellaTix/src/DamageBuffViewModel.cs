/*
 * A buff that raises a target's damage, for one affinity or for every affinity, by a fractional
 * multiplier and a flat bonus, and describes itself in localized text. Begin applies both amounts
 * through the target's ModifyDamage, and End applies their negatives, each only when a target is
 * set, before passing on to the base buff. Details joins an affinity part, an optional enemy-type
 * part and the base description.
 */
using Invert.Common;
using Invert.IOC;

[DiagramInfo("DungeonCrawler")]
public class DamageBuffViewModel : BuffViewModel
{
    public bool AllAffinities = false;
    public Affinity AffinityType;
    public float AffinityMultiplier;
    public int AffinityBonus;
    public string EnemyTypes;
    public float EnemyMultiplier;
    public int EnemyBonus;

    public override string Details
    {
        get
        {
            var affinityString = string.Empty;
            // The affinity part appears when either amount is nonzero; for example, multiplier
            // 0.25 and bonus 3 give "+25.0%", the localized "and", "+3", then the affinity name,
            // while a multiplier alone leaves the connector and bonus empty.
            if (AffinityMultiplier != 0 || AffinityBonus != 0)
            {
                var termDamage = HBLocalization.GetLocalText("term_damage");
                var affName = AllAffinities
                    ? termDamage
                    : string.Format(HBLocalization.GetLocalText("buff_dmg_aff"),
                        HBLocalization.GetLocalText(HBLocalization.AffinityToID(AffinityType)));
                var multiplier = AffinityMultiplier == 0
                    ? string.Empty
                    : ToPercentage(AffinityMultiplier);
                var bonus = AffinityBonus == 0 ? string.Empty : ToSign(AffinityBonus);
                var and = AffinityMultiplier == 0 || AffinityBonus == 0
                    ? string.Empty
                    : string.Format(" {0} ", HBLocalization.GetLocalText("grammar_and"));
                affinityString = string.Format("{0}{1}{2} {3}", multiplier, and, bonus, affName);
            }
            var enemyString = string.Empty;
            // The enemy part needs both enemy amounts to be nonzero, and it stays empty when
            // EnemyTypes is empty.
            if (EnemyMultiplier != 0 && EnemyBonus != 0)
            {
                enemyString = EnemyTypes == string.Empty
                    ? EnemyTypes
                    : string.Format(HBLocalization.GetLocalText("buff_dmg_type"), EnemyTypes);
            }
            // A comma separates the two parts only when both are present.
            var strings = affinityString != string.Empty && enemyString != string.Empty
                ? string.Format("{0}, {1}", affinityString, enemyString)
                : affinityString + enemyString;
            return string.Format("{0} {1}", strings, base.Details);
        }
    }

    protected string ToSign(int value)
    {
        // Positive values get an explicit plus, while zero and negatives use their own text, so 5
        // gives "+5" and -2 gives "-2".
        return value > 0 ? string.Format("+{0}", value) : value.ToString();
    }

    protected string ToPercentage(float value)
    {
        string pSign = value > 0 ? "+" : string.Empty;
        // The fraction is scaled to a percent with one decimal place, so 0.25 gives "+25.0%"; a
        // negative value gets its minus sign from the number itself.
        return string.Format("{0}{1:F1}%", pSign, value * 100);
    }

    protected override void Begin()
    {
        // Without a target, the method returns early and base.Begin is not called.
        if (Target == null)
            return;
        if (!AllAffinities)
        {
            // The float multiplier and the int bonus go through separate ModifyDamage calls,
            // chosen by argument type.
            Target.ModifyDamage(AffinityType, AffinityMultiplier);
            Target.ModifyDamage(AffinityType, AffinityBonus);
        }
        else
        {
            // Every declared Affinity value receives both amounts.
            var affinities = System.Enum.GetValues(typeof (Affinity)) as Affinity[];
            foreach (var affinity in affinities)
            {
                Target.ModifyDamage(affinity, AffinityMultiplier);
                Target.ModifyDamage(affinity, AffinityBonus);
            }
        }
        base.Begin();
    }

    protected override void End()
    {
        if (Target == null)
            return;
        if (!AllAffinities)
        {
            // Negating the current fields cancels Begin only if they are unchanged since Begin
            // ran.
            Target.ModifyDamage(AffinityType, -AffinityMultiplier);
            Target.ModifyDamage(AffinityType, -AffinityBonus);
        }
        else
        {
            var affinities = System.Enum.GetValues(typeof(Affinity)) as Affinity[];
            foreach (var affinity in affinities)
            {
                Target.ModifyDamage(affinity, -AffinityMultiplier);
                Target.ModifyDamage(affinity, -AffinityBonus);
            }
        }
        base.End();
    }
}
