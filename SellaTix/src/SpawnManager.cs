/*
 * Static wrapper over PathologicalGames pools for five categories of spawned objects. Init creates
 * one SpawnPool GameObject per category and resets the tracking lists. PreloadAll then registers
 * the prefabs that ResourceMap loaded, so ResourceMap must be initialized first. Every Spawn call
 * records its instance in the category's list, and every Despawn call removes it. The All*
 * properties and EnemyCount therefore report only instances that went through this class.
 */
using PathologicalGames;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SpawnManager
{
    /// <summary>
    /// Pool names used as keys into PoolManager.Pools. Init names the GameObjects with a "Pool"
    /// suffix, for example "EnemiesPool", but lookups use these bare names.
    /// </summary>
    private const string POOL_ROOM = "Environments";
    private const string POOL_ENEMY = "Enemies";
    private const string POOL_ITEM = "Items";
    private const string POOL_MISC = "Misc";
    private const string POOL_VFX = "VFX";

    /// <summary>
    /// These lists are null until Init runs. An instance despawned directly through PoolManager
    /// stays listed here.
    /// </summary>
    private static List<EnvironmentViewBase> Rooms;
    private static List<EnemyViewBase> Enemies;
    private static List<ItemViewBase> Items;
    private static List<Transform> Misc;
    private static List<Transform> VFX;

    /// <summary>
    /// ToArray returns a snapshot, so callers can despawn while iterating over the result without
    /// altering what they iterate.
    /// </summary>
    public static EnvironmentViewBase[] AllRooms { get { return Rooms.ToArray(); } }
    public static EnemyViewBase[] AllEnemies { get { return Enemies.ToArray(); } }
    public static ItemViewBase[] AllItems { get { return Items.ToArray(); } }
    public static Transform[] AllMisc { get { return Misc.ToArray(); } }
    public static Transform[] AllVFX { get { return VFX.ToArray(); } }

    /// <summary>
    /// The cast to IEnumerable&lt;Component&gt; lets the differently typed arrays concatenate
    /// through covariance. The order is rooms, enemies, items, misc, then VFX.
    /// </summary>
    public static IEnumerable<Component> Everything
    {
        get
        {
            return
                ((IEnumerable<Component>)AllRooms)
                .Concat(AllEnemies)
                .Concat(AllItems)
                .Concat(AllMisc)
                .Concat(AllVFX);
        }
    }

    public static int EnemyCount { get { return Enemies.Count; } }

    /// <summary>
    /// Calling Init again creates a second set of pool GameObjects and discards the current
    /// tracking lists.
    /// </summary>
    public static void Init()
    {
        // Create pools
        string[] POOLS = 
        {
            POOL_ROOM,
            POOL_ENEMY,
            POOL_ITEM,
            POOL_MISC,
            POOL_VFX,
        };

        foreach (string x in POOLS)
        {
            var y = new GameObject(string.Format("{0}Pool", x));
            y.AddComponent<SpawnPool>();
        }

        Rooms = new List<EnvironmentViewBase>();
        Enemies = new List<EnemyViewBase>();
        Items = new List<ItemViewBase>();
        Misc = new List<Transform>();
        VFX = new List<Transform>();
    }

    /// <summary>
    /// Moves each pool's transform under poolContainer. All five pools must already be registered,
    /// or the indexer lookup fails.
    /// </summary>
    public static void Reparent(Transform poolContainer)
    {
        string[] POOLS = 
        {
            POOL_ROOM,
            POOL_ENEMY,
            POOL_ITEM,
            POOL_MISC,
            POOL_VFX,
        };

        foreach (string x in POOLS)
        {
            PoolManager.Pools[x].transform.parent = poolContainer;
        }
    }

    /// <summary>
    /// Effects and Projectiles both go into the Misc pool. Props are not preloaded here.
    /// </summary>
    public static void PreloadAll()
    {
        Preload<EnvironmentViewBase>(POOL_ROOM, SingleResource<ResourceMap>.Singleton.Environments.Values);
        Preload<EnemyViewBase>(POOL_ENEMY, SingleResource<ResourceMap>.Singleton.Enemies.Values);
        Preload<ItemViewBase>(POOL_ITEM, SingleResource<ResourceMap>.Singleton.Items.Values);
        
        Preload<Transform>(POOL_VFX, SingleResource<ResourceMap>.Singleton.VFX.Values);
        Preload<Transform>(POOL_MISC, SingleResource<ResourceMap>.Singleton.Effects.Values);
        Preload<Projectile>(POOL_MISC, SingleResource<ResourceMap>.Singleton.Projectiles.Values);
    }

    private static void Preload<T>(string pool, IEnumerable<T> set)
        where T : Component
    {
        foreach (T x in set)
        {
            PoolManager.Pools[pool].CreatePrefabPool(new PrefabPool(x.transform));
        }
    }

    private static Transform Spawn(string pool, Transform prefab, Vector3 position)
    {
        return PoolManager.Pools[pool].Spawn(prefab, position, Quaternion.identity);
    }

    /// <summary>
    /// A positive delay uses the pool's delayed despawn. Zero or a negative delay despawns
    /// immediately.
    /// </summary>
    private static void Despawn(string pool, Transform instance, float delay = 0.0f)
    {
        if (delay > 0.0f)
        {
            PoolManager.Pools[pool].Despawn(instance, delay);
        }
        else
        {
            PoolManager.Pools[pool].Despawn(instance);
        }
    }

    /// <summary>
    /// Spawns from the prefab's transform, then fetches T from the new instance, so the instance
    /// list holds the spawned copy and not the prefab.
    /// </summary>
    private static T Spawn<T>(string pool, List<T> set, T prefab, Vector3 position)
        where T : Component
    {
        Transform x = PoolManager.Pools[pool].Spawn(prefab.transform, position, Quaternion.identity);
        T y = x.GetComponent<T>();
        set.Add(y);
        return y;
    }

    /// <summary>
    /// The instance leaves the list at once, even when the pool despawn itself is delayed.
    /// </summary>
    private static void Despawn<T>(string pool, List<T> set, T instance, float delay)
        where T : Component
    {
        Despawn(pool, instance.transform, delay);
        set.Remove(instance);
    }

    /// <summary>
    /// The loop only reads the list and Clear runs afterwards, so the foreach is never invalidated
    /// mid-iteration.
    /// </summary>
    private static void DespawnAll<T>(string pool, List<T> set, float delay)
        where T : Component
    {
        foreach (T x in set)
        {
            Despawn(pool, x.transform, delay);
        }
        set.Clear();
    }

    public static EnvironmentViewBase SpawnRoom(EnvironmentViewBase prefab, Vector3 position)
    {
        return Spawn<EnvironmentViewBase>(POOL_ROOM, Rooms, prefab, position);
    }

    public static void DespawnRoom(EnvironmentViewBase instance, float delay = 0.0f)
    {
        Despawn<EnvironmentViewBase>(POOL_ROOM, Rooms, instance, delay);
    }

    public static void DespawnAllRooms(float delay = 0.0f)
    {
        DespawnAll<EnvironmentViewBase>(POOL_ROOM, Rooms, delay);
    }

    public static EnemyViewBase SpawnEnemy(EnemyViewBase prefab, Vector3 position)
    {
        return Spawn<EnemyViewBase>(POOL_ENEMY, Enemies, prefab, position);
    }

    public static void DespawnEnemy(EnemyViewBase instance, float delay = 0.0f)
    {
        Despawn<EnemyViewBase>(POOL_ENEMY, Enemies, instance, delay);
    }

    public static void DespawnAllEnemies(float delay = 0.0f)
    {
        DespawnAll<EnemyViewBase>(POOL_ENEMY, Enemies, delay);
    }

    public static ItemViewBase SpawnItem(ItemViewBase prefab, Vector3 position)
    {
        return Spawn<ItemViewBase>(POOL_ITEM, Items, prefab, position);
    }

    public static void DespawnItem(ItemViewBase instance, float delay = 0.0f)
    {
        Despawn<ItemViewBase>(POOL_ITEM, Items, instance, delay);
    }

    public static void DespawnAllItems(float delay = 0.0f)
    {
        DespawnAll<ItemViewBase>(POOL_ITEM, Items, delay);
    }

    public static Transform SpawnMisc(Transform prefab, Vector3 position)
    {
        Transform x = Spawn(POOL_MISC, prefab, position);
        Misc.Add(x);
        return x;
    }

    public static void DespawnMisc(Transform instance, float delay = 0.0f)
    {
        Despawn(POOL_MISC, instance, delay);
        Misc.Remove(instance);
    }

    public static void DespawnAllMisc(float delay = 0.0f)
    {
        foreach (Transform x in Misc)
        {
            Despawn(POOL_MISC, x, delay);
        }
        Misc.Clear();
    }

    /// <summary>
    /// This overload uses the pool's ParticleSystem spawn and records the transform, so DespawnVFX
    /// with that transform removes it from the list.
    /// </summary>
    public static ParticleSystem SpawnVFX(ParticleSystem prefab, Vector3 position)
    {
        ParticleSystem x = PoolManager.Pools[POOL_VFX].Spawn(prefab, position, Quaternion.identity);
        VFX.Add(x.transform);
        return x;
    }

    public static Transform SpawnVFX(Transform prefab, Vector3 position)
    {
        Transform x = Spawn(POOL_VFX, prefab, position);
        VFX.Add(x);
        return x;
    }

    public static void DespawnVFX(Transform instance, float delay = 0.0f)
    {
        Despawn(POOL_VFX, instance, delay);
        VFX.Remove(instance);
    }

    public static void DespawnAllVFX(float delay = 0.0f)
    {
        foreach (Transform x in VFX)
        {
            Despawn(POOL_VFX, x, delay);
        }
        VFX.Clear();
    }
}
