/*
 * A buff that heals its target at Regen points per second, buffering fractional healing until at
 * least one whole point is due. When it ends, it reports the healing actually applied through
 * EventHealEnd.
 */
using UnityEngine;
using System;
using System.Linq;

[DiagramInfo("DungeonCrawler")]
public class HealBuffViewModel : BuffViewModel
{
	public readonly P<float> _RegenProperty = new P<float>();

    protected float _HealPending;

    protected float _HealAttempted;

    protected float _HealTotal;

    /// <summary>
    /// Sums the values returned by Target.Heal, and this sum is what EventHealEnd reports.
    /// </summary>
    protected int _HealApplied;

    public event Action<int> EventHealEnd;
	
	public virtual float Regen
	{
		get { return _RegenProperty.Value; }
		set
		{
			_RegenProperty.Value = value;
		}
	}

	public override string Details
    {
        get
        {
            string baseStr = string.Format(HBLocalization.GetLocalText("buff_heal"), (Regen % 1f < 0.1f) ? "{0:F0}" : "{0:F1}");
            string hot = string.Format(baseStr, Regen);

            return string.Format("{0} {1}", hot, base.Details);
        }
    }

	protected override void Advance(float dt)
    {
        if (null == Target)
        {
            return;
        }

        // Fractional healing accumulates here across frames until it reaches a whole point.
        _HealPending += Regen * dt;

        // Applies partial healing until the potion is depleted.
        if (_HealPending >= 1f && _HealAttempted < _HealTotal)
        {
            // Caps the pending amount at the remaining budget. With Regen 10 and Duration 2 the
            // budget is 20. The int cast then heals only the whole part.
            _HealPending = Mathf.Min(_HealPending, _HealTotal - _HealAttempted);

            _HealApplied += Target.Heal((int)_HealPending);

            _HealAttempted += _HealPending;
            // Keeps only the fractional remainder for later frames. For example, 1.7 pending heals
            // 1 and carries 0.7 forward.
            _HealPending %= 1f;
        }

        base.Advance(dt);
    }

	protected override void Begin()
    {
        _HealPending = 0f;
        _HealAttempted = 0f;
        // A non-positive Duration means the buff runs endlessly, so the budget is effectively
        // unlimited.
        _HealTotal = (Duration > 0) ? (Regen * Duration) : float.MaxValue;

        base.Begin();
    }

	protected override void End()
    {
        // Informs parent item of how much healing potential was applied.
        if (null != EventHealEnd)
        {
            EventHealEnd(_HealApplied);
        }

        base.End();
    }
}
