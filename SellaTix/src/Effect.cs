using UnityEngine;

public interface ITrigger
{
	void Trigger();
}

/// <summary>
/// Represents basic effect functionality centered around triggers. A
/// trigger-based approach is used instead of constantly testing for a condition
/// in <see cref="MonoBehaviour.Update()"
/// /> every frame in much the same way many event systems are implemented.
/// </summary>
public abstract class Effect : MonoBehaviour, ITrigger
{
	/// <summary>
	/// If true, indicates the effect will trigger automatically on spawn.
	/// </summary>
	public bool		TriggerOnSpawn = true;

	/// <summary>
	/// Runs when the pool spawns this object, so pooled effects fire on reuse as well as on first
	/// spawn.
	/// </summary>
	protected virtual void OnSpawned()
	{
		if (TriggerOnSpawn) Trigger();
	}
	/// <summary>
	/// Indicates the effect should trigger at this time. Depending on the
	/// implementation upon trigger may be indirectly or immediately affected.
	/// </summary>
	public virtual void Trigger()
	{
	}
}
