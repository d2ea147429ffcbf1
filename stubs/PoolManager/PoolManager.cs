// Stand-in for PathologicalGames PoolManager: pools of reusable instances, as SpawnManager calls them.
// A SpawnPool registers itself in PoolManager.Pools when it wakes, under its poolName (default: its
// object's name without a "Pool" suffix). Spawn reuses a despawned instance of the prefab or
// instantiates one, places it, parents it under the pool's group, activates it and sends OnSpawned
// (OnSpawned(SpawnPool) if that is the handler's form); Despawn sends OnDespawned and deactivates it,
// at once or after a delay of scaled time. A spawned ParticleSystem is played.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		Dictionary<string, SpawnPool> mPools = new Dictionary<string, SpawnPool>();

		// A missing or destroyed pool throws KeyNotFoundException.
		public SpawnPool this[string name]
		{
			get
			{
				SpawnPool p;
				if (!mPools.TryGetValue(name, out p) || p == null) throw new KeyNotFoundException("No pool named " + name);
				return p;
			}
		}

		internal void Add(SpawnPool pool) { mPools[pool.poolName] = pool; }
		internal void Remove(SpawnPool pool) { SpawnPool p; if (mPools.TryGetValue(pool.poolName, out p) && p == pool) mPools.Remove(pool.poolName); }
	}

	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount = 1;
		internal List<Transform> spawned = new List<Transform>();
		internal List<Transform> despawned = new List<Transform>();

		public PrefabPool(Transform prefab) { this.prefab = prefab; }
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		List<PrefabPool> mPrefabPools = new List<PrefabPool>();
		Dictionary<Transform, PrefabPool> mOwner = new Dictionary<Transform, PrefabPool>();

		public Transform group { get { return transform; } }

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName))
			{
				poolName = gameObject.name;
				if (poolName.EndsWith("Pool")) poolName = poolName.Substring(0, poolName.Length - 4);
			}
			PoolManager.Pools.Add(this);
		}

		void OnDestroy() { PoolManager.Pools.Remove(this); }

		// Registers the prefab and preloads preloadAmount inactive instances.
		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			if (Find(prefabPool.prefab) != null) { Debug.LogWarning("Pool " + poolName + " already has " + prefabPool.prefab.name); return; }
			mPrefabPools.Add(prefabPool);
			GameObject template = prefabPool.prefab.gameObject;
			bool wasActive = template.activeSelf;
			// Instantiated from the template while it is off, so the preloaded instances sleep until spawned.
			template.SetActive(false);
			for (int i = 0; i < prefabPool.preloadAmount; i++) prefabPool.despawned.Add(NewInstance(prefabPool, Vector3.zero, Quaternion.identity));
			template.SetActive(wasActive);
		}

		PrefabPool Find(Transform prefab)
		{
			foreach (PrefabPool p in mPrefabPools) if (p.prefab == prefab) return p;
			return null;
		}

		Transform NewInstance(PrefabPool pool, Vector3 pos, Quaternion rot)
		{
			Transform t = Instantiate(pool.prefab, pos, rot);
			t.parent = group;
			mOwner[t] = pool;
			return t;
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			PrefabPool pool = Find(prefab);
			if (pool == null) { pool = new PrefabPool(prefab) { preloadAmount = 0 }; CreatePrefabPool(pool); }
			pool.despawned.RemoveAll(x => x == null);
			Transform t;
			if (pool.despawned.Count > 0)
			{
				t = pool.despawned[0];
				pool.despawned.RemoveAt(0);
				t.position = pos;
				t.rotation = rot;
				t.parent = group;
			}
			else t = NewInstance(pool, pos, rot);
			pool.spawned.Add(t);
			t.gameObject.SetActive(true);
			t.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return t;
		}

		public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
		{
			Transform t = Spawn(prefab.transform, pos, rot);
			ParticleSystem ps = t.GetComponent<ParticleSystem>();
			ps.Play();
			return ps;
		}

		// An instance that is not spawned from this pool is only warned about.
		public void Despawn(Transform instance)
		{
			PrefabPool pool;
			if (instance == null || !mOwner.TryGetValue(instance, out pool) || !pool.spawned.Remove(instance)) { Debug.LogWarning("Pool " + poolName + ": " + (instance != null ? instance.name : "null") + " is not spawned here"); return; }
			instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			if (instance.parent != group) instance.parent = group;
			pool.despawned.Add(instance);
		}

		public void Despawn(Transform instance, float seconds)
		{
			StartCoroutine(DespawnLater(instance, seconds));
		}

		IEnumerator DespawnLater(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Despawn(instance);
		}
	}
}
