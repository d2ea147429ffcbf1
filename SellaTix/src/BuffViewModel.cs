using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Timed effect on a Target, driven by a coroutine on the active scene manager.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public class BuffViewModel : ViewModel
{
	public readonly P<float> _DurationProperty = new P<float>();

    public readonly P<string> _NameProperty = new P<string>();

    public readonly P<string> _DescriptionProperty = new P<string>();
	
	private ICommand _Activate;
	
	public EntityViewModel Target;

    public Transform VFX;

    protected Transform _ActiveVFX;

    /// <summary>
    /// Holds the running coroutine; IsActive depends on it, and Dismiss stops it.
    /// </summary>
    protected System.Collections.IEnumerator _DurationLoop;
	
	public virtual float Duration
	{
		get { return _DurationProperty.Value; }
		set
		{
			_DurationProperty.Value = value;
		}
	}
	public virtual string Name
	{
		get { return _NameProperty.Value; }
		set
		{
			_NameProperty.Value = value;
		}
	}
    public virtual string Description
    {
        get { return _DescriptionProperty.Value; }
        set
        {
            _DescriptionProperty.Value = value;
        }
    }
    public virtual ICommand Activate
	{
		get { return _Activate; }
		set
		{
			_Activate = value;
		}
	}

	public virtual bool IsActive
    {
        get
        {
            return null != _DurationLoop;
        }
    }

	public virtual string Details
    {
        get
        {
            if (Duration > 0f)
            {
                // Whole durations print without decimals: 3.0 shows "3" and 2.5 shows "2.5". A
                // fraction below 0.1, e.g. 3.05, also prints as "3".
                string baseDur = string.Format(HBLocalization.GetLocalText("buff_duration"), (Duration % 1f < 0.1f) ? "{0:F0}" : "{0:F1}");
                return string.Format(baseDur, Duration);
            }
            else
            {
                return string.Empty;
            }
        }
    }

	/**
	 * Adds this buff to the Target and begins its duration logic.
	 */

	public virtual void Apply()
    {
        if (Target != null)
        {
            Target.Buffs.Add(this);
        }

        // StartCoroutine runs the enumerator up to its first yield, so Begin has run by the time
        // Apply returns.
        _DurationLoop = DurationStep();

        GameManager.ActiveSceneManager.StartCoroutine(_DurationLoop);
    }

	/**
	 * Stops the duration logic and removes it from its Target.
	 */

	public virtual void Dismiss()
    {
        // A buff that has run its course has had its End already.
        if (!IsActive)
        {
            return;
        }
        // Stopping the coroutine first means End runs only here and not again at expiry.
        GameManager.ActiveSceneManager.StopCoroutine(_DurationLoop);
        _DurationLoop = null;

        End();
    }

	/**
	 * Triggers any extra effects that should accompany the start of the buff.
	 */

	protected virtual void Begin()
    {
        if (null != VFX && null != Target)
        {
            // Parented to the target so the effect follows it.
            _ActiveVFX = VFXSpawner.Spawn(VFX, Target.XForm.position);
            _ActiveVFX.parent = Target.XForm;
        }
    }

	/**
	 * Triggers any cleanup that needs to happen when the buff ends.
	 */

	protected virtual void End()
    {
        if (Target != null)
        {
            Target.Buffs.Remove(this);
        }

        if (null != _ActiveVFX)
        {
            // The effect is detached from the target before it is despawned.
            _ActiveVFX.parent = null;
            SpawnManager.DespawnVFX(_ActiveVFX, 0f);
        }
    }

	/**
	 * Applies the buff's effect over time; does nothing by default.
	 */

	protected virtual void Advance(float dt)
    {

    }
	
	/**
	 * Increments the duration logic until the buff expires.
	 */
	
	protected virtual System.Collections.IEnumerator DurationStep()
    {
        Begin();

        float timer = Duration;
        // A negative Duration runs until dismissed. A zero Duration calls Begin then End in the
        // same frame, and Advance never runs.
        while (Duration < 0f || timer > 0f)
        {
            Advance(Time.deltaTime);
            timer -= Time.deltaTime;
            yield return null;
        }

        // Cleared before End, so IsActive is false once the buff has run its course.
        _DurationLoop = null;
        End();
    }
}
