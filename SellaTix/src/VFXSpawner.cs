using UnityEngine;

/// <summary>
/// Much like an <see cref="EffectSpawner"/> except the items it spawns are
/// consolidated to a single entity in the spawn manager for look-up. If an element of
/// <see cref="EffectSpawner.Effects"/> is not a <see cref="ParticleSystem"/> it
/// will be spawned by its <see cref="Transform"/>.
/// </summary>
public class VFXSpawner : EffectSpawner
{
    public static Transform Spawn(Transform prefab, Vector3 pos)
    {
        Transform parTran = null;
        // Particle prefabs go through the particle overload, everything else through the Transform
        // overload.
        ParticleSystem particle = prefab.GetComponent<ParticleSystem>();
        if (null != particle)
        {
            parTran = SpawnManager.SpawnVFX(particle, pos).transform;
        }
        else
        {
            parTran = SpawnManager.SpawnVFX(prefab, pos);
        }
        return parTran;
    }
    /// <summary>
    /// Replaces the base spawn, so the layer copying done by EffectSpawner does not happen here.
    /// </summary>
    protected override void SpawnEffect(Transform prefab)
    {
        Spawn(prefab, _Self.position);
    }
}
