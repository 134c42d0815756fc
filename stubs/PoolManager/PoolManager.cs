// Stand-in for the PathologicalGames PoolManager plug-in, written from the game's callers: pools by name,
// spawn reusing despawned instances, despawn deactivating them (now or after seconds), OnSpawned and
// OnDespawned sent to the instance.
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
		readonly Dictionary<string, SpawnPool> m_Pools = new Dictionary<string, SpawnPool>();

		/// A new pool on its own object, named poolName + "Pool".
		public SpawnPool Create(string poolName)
		{
			var go = new GameObject(poolName + "Pool");
			var pool = go.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			m_Pools[poolName] = pool;
			return pool;
		}
		public bool TryGetValue(string poolName, out SpawnPool spawnPool)
		{
			if (m_Pools.TryGetValue(poolName, out spawnPool) && spawnPool != null) return true;
			m_Pools.Remove(poolName);
			spawnPool = null;
			return false;
		}
		public bool ContainsKey(string poolName) { SpawnPool p; return TryGetValue(poolName, out p); }
		public SpawnPool this[string key]
		{
			get
			{
				SpawnPool p;
				if (!TryGetValue(key, out p)) throw new KeyNotFoundException("A Pool with the name '" + key + "' not found.");
				return p;
			}
		}
		public bool Destroy(string poolName)
		{
			SpawnPool p;
			if (!TryGetValue(poolName, out p)) return false;
			m_Pools.Remove(poolName);
			Object.Destroy(p.gameObject);
			return true;
		}
	}

	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount = 1;
		public bool limitInstances;
		public int limitAmount = 100;
		public bool limitFIFO;
		internal string prefabName;
		internal SpawnPool spawnPool;
		internal readonly List<Transform> spawned = new List<Transform>();
		internal readonly List<Transform> despawned = new List<Transform>();

		public PrefabPool(Transform prefab) { this.prefab = prefab; prefabName = prefab.name; }
		public PrefabPool() { }
		public int totalCount { get { return spawned.Count + despawned.Count; } }
		internal bool Owns(Transform t) { return spawned.Contains(t) || despawned.Contains(t); }
	}

	/// <summary>
	/// Nothing here registers a pool when its component wakes, so only Pools.Create puts a
	/// SpawnPool into PoolManager.Pools. The plug-in's SpawnPool adds itself to PoolManager.Pools
	/// in its Awake.
	/// </summary>
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public bool dontReparent;
		public readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

		public Transform group { get { return transform; } }

		/// Adds the pool for its prefab and preloads preloadAmount despawned instances.
		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			if (GetPrefabPool(prefabPool.prefab) != null) return;
			prefabPool.spawnPool = this;
			prefabPools.Add(prefabPool);
			for (int i = 0; i < prefabPool.preloadAmount; i++)
			{
				Transform inst = NewInstance(prefabPool, prefabPool.prefab.position, prefabPool.prefab.rotation);
				inst.gameObject.SetActive(false);
				prefabPool.despawned.Add(inst);
			}
		}
		PrefabPool GetPrefabPool(Transform prefab)
		{
			foreach (PrefabPool p in prefabPools)
				if (p.prefab == prefab || p.prefabName == prefab.name) return p;
			return null;
		}
		Transform NewInstance(PrefabPool pp, Vector3 pos, Quaternion rot)
		{
			var inst = (GameObject)Object.Instantiate(pp.prefab.gameObject, pos, rot);
			if (!dontReparent) inst.transform.parent = transform;
			return inst.transform;
		}

		public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation); }
		/// Spawns with the pool limited to limit instances (the oldest is reused when limitFIFO).
		public Transform Spawn(Transform prefab, int limit)
		{
			PrefabPool pp = GetPrefabPool(prefab);
			if (pp == null) { pp = new PrefabPool(prefab) { preloadAmount = 0, limitInstances = true, limitAmount = limit }; CreatePrefabPool(pp); }
			return Spawn(prefab);
		}
		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			PrefabPool pp = GetPrefabPool(prefab);
			if (pp == null) { pp = new PrefabPool(prefab) { preloadAmount = 0 }; CreatePrefabPool(pp); }
			Transform inst = null;
			while (pp.despawned.Count > 0 && inst == null) { inst = pp.despawned[0]; pp.despawned.RemoveAt(0); }
			if (inst == null)
			{
				if (pp.limitInstances && pp.spawned.Count >= pp.limitAmount)
				{
					if (!pp.limitFIFO || pp.spawned.Count == 0) return null;
					Despawn(pp.spawned[0]);
					inst = pp.despawned[0];
					pp.despawned.RemoveAt(0);
				}
				else inst = NewInstance(pp, pos, rot);
			}
			inst.position = pos;
			inst.rotation = rot;
			pp.spawned.Add(inst);
			inst.gameObject.SetActive(true);
			inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return inst;
		}
		public Transform Spawn(string prefabName)
		{
			foreach (PrefabPool p in prefabPools) if (p.prefabName == prefabName) return Spawn(p.prefab);
			return null;
		}

		public void Despawn(Transform instance)
		{
			foreach (PrefabPool p in prefabPools)
			{
				if (!p.spawned.Contains(instance)) continue;
				p.spawned.Remove(instance);
				p.despawned.Add(instance);
				instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
				instance.gameObject.SetActive(false);
				return;
			}
			if (instance != null && !IsDespawned(instance))
				Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " hasn't been spawned by this pool.");
		}
		public void Despawn(Transform instance, float seconds) { StartCoroutine(DoDespawnAfterSeconds(instance, seconds)); }
		IEnumerator DoDespawnAfterSeconds(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			if (instance != null) Despawn(instance);
		}
		bool IsDespawned(Transform t) { foreach (PrefabPool p in prefabPools) if (p.despawned.Contains(t)) return true; return false; }
		public bool IsSpawned(Transform instance) { foreach (PrefabPool p in prefabPools) if (p.spawned.Contains(instance)) return true; return false; }

		/// Puts an existing instance into the pool of the prefab of that name.
		public void Add(Transform instance, string prefabName, bool despawn, bool parent)
		{
			PrefabPool pp = null;
			foreach (PrefabPool p in prefabPools) if (p.prefabName == prefabName) pp = p;
			if (pp == null) { Debug.LogError("SpawnPool " + poolName + ": no prefab pool named " + prefabName); return; }
			if (pp.Owns(instance)) return;
			if (parent) instance.parent = transform;
			if (despawn) { pp.despawned.Add(instance); instance.gameObject.SetActive(false); }
			else pp.spawned.Add(instance);
		}
	}
}
