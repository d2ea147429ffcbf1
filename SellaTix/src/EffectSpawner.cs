using UnityEngine;

/// <summary>
/// Can spawn any returnable poolable item.
/// </summary>
public class EffectSpawner : MonoBehaviour, ITrigger
{
	/// <summary>
	/// If true, this effect will trigger upon being spawned.
	/// </summary>
    public bool         TriggerOnSpawn;
    /// <summary>
    /// If true, only a random effect is spawned from the array of effects.
    /// </summary>
    public bool         Randomize;
    /// <summary>
    /// An array of effects.
    /// </summary>
    public Transform[]  Effects;

    protected Transform	_Self;

	protected virtual void Awake()
    {
        _Self = transform;
    }
    protected virtual void OnSpawned()
    {
        if (TriggerOnSpawn) Trigger();
    }
    public virtual void Trigger()
    {
        // A null Effects array does nothing; an empty array passes this check and is handled
        // below.
        if (!enabled || null == Effects) return;

        if (Randomize)
        {
			// An empty array or an unassigned slot picked at random spawns nothing.
			Transform particle = Effects.Length > 0 ? HBUtils.RandomElement(Effects) : null;
			if (null != particle) SpawnEffect(particle);
        }
        else
        {
            foreach (Transform particle in Effects)
			{
				if (null != particle) SpawnEffect(particle);
			}
        }
    }
	protected virtual void SpawnEffect(Transform prefab)
	{
		Transform parSpawn = SpawnManager.SpawnMisc(prefab, _Self.position);
		// Spawned effects take this object's layer, children included, so they share its collision
		// and rendering layer.
		HBUtils.SetLayerRecursive(parSpawn.gameObject, gameObject.layer);
	}
}
