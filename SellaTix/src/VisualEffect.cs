using UnityEngine;
using System.Collections;

/// <summary>
/// VisualEffects allow for more complicated effects to be set to despawn independently of the particle for more control.
/// For example the FOV lantern at the end of moving cross cells has its particle outlast the visual effect lifetime
/// to give a fading sensation vs. snapping off.
/// </summary>
public class VisualEffect : Effect
{
	/// <summary>
	/// If <see langword="true" /> the effect will despawn after its <see cref="_Lifetime"/> has expired.
	/// <remarks>
	/// Particle systems that are part of this game object that have their looping properties
	/// are disabled for the duration of this visual effects lifetime.
	/// </remarks>
	/// 
	/// </summary>
	/// <remarks>
	///By default this property is set to <see langword="false"/></remarks>
	[SerializeField] protected bool					_OverrideDespawn;

	protected ParticleSystem		_Particle;

	/// <summary>
	/// Defines how long the effect should last before despawning.
	/// </summary>
	[SerializeField] protected float				_Lifetime = 1.0f;

	void Awake()
	{
		_Particle = GetComponent<ParticleSystem>();
		// Including inactive children makes every nested particle renderer draw on the PFX sorting
		// layer.
		ParticleSystemRenderer[] childParticles = GetComponentsInChildren<ParticleSystemRenderer>(true);
		foreach (ParticleSystemRenderer renderer in childParticles)
		{
			renderer.sortingLayerName = "PFX";
		}
	}
	public override void Trigger()
	{
		if (null != _Particle)
		{
			_Particle.Play();
		}
		if (_OverrideDespawn)
		{
			// Each trigger starts a new timer; triggering twice schedules two despawns.
			StartCoroutine(LifeTimer());
		}
	}
	protected IEnumerator LifeTimer()
	{
		yield return new WaitForSeconds(_Lifetime);
		SpawnManager.DespawnVFX(transform);
	}
}
