// Stand-in for PoolManager (PathologicalGames): named SpawnPools that clone prefabs with
// Object.Instantiate, reuse despawned (deactivated) instances, and honour the instance limit (FIFO
// recycles the oldest live instance). A pool leaves PoolManager.Pools when its owner is destroyed.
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
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// A new pool on owner; null (with an error) if a live pool already has the name.
        public SpawnPool Create(string poolName, GameObject owner)
        {
            if (ContainsKey(poolName))
            {
                Debug.LogError("A pool with the name '" + poolName + "' already exists");
                return null;
            }
            SpawnPool pool = owner.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        public bool ContainsKey(string poolName)
        {
            SpawnPool p;
            if (!pools.TryGetValue(poolName, out p)) return false;
            if (p != null) return true;
            pools.Remove(poolName);
            return false;
        }

        public SpawnPool this[string poolName]
        {
            get { return ContainsKey(poolName) ? pools[poolName] : null; }
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool p;
            if (pool.poolName != null && pools.TryGetValue(pool.poolName, out p) && ReferenceEquals(p, pool))
                pools.Remove(pool.poolName);
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool limitFIFO;

        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal void Prune()
        {
            spawned.RemoveAll(t => t == null);
            despawned.RemoveAll(t => t == null);
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;

        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
        int instanceNumber;

        public PrefabPool CreatePrefabPool(PrefabPool prefabPool)
        {
            prefabPools.Add(prefabPool);
            int n = prefabPool.limitInstances ? Mathf.Min(prefabPool.preloadAmount, prefabPool.limitAmount) : prefabPool.preloadAmount;
            for (int i = 0; i < n; i++)
            {
                Transform inst = NewInstance(prefabPool);
                inst.gameObject.SetActive(false);
                prefabPool.despawned.Add(inst);
            }
            return prefabPool;
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, null);
        }

        /// An active instance of prefab under parent (the pool's object when null), at the origin.
        public Transform Spawn(Transform prefab, Transform parent)
        {
            PrefabPool pp = prefabPools.Find(p => p.prefab == prefab);
            if (pp == null) pp = CreatePrefabPool(new PrefabPool(prefab) { preloadAmount = 0 });
            pp.Prune();
            Transform inst;
            if (pp.despawned.Count > 0)
            {
                inst = pp.despawned[0];
                pp.despawned.RemoveAt(0);
            }
            else if (pp.limitInstances && pp.spawned.Count >= pp.limitAmount)
            {
                if (!pp.limitFIFO || pp.spawned.Count == 0) return null;
                inst = pp.spawned[0];
                Despawn(inst);
                pp.despawned.Remove(inst);
            }
            else inst = NewInstance(pp);
            pp.spawned.Add(inst);
            inst.parent = parent != null ? parent : transform;
            // Only the world position is reset here, so a reused instance keeps its last rotation,
            // while the library's Spawn also sets the rotation, which is identity when none is
            // given.
            inst.position = Vector3.zero;
            inst.gameObject.SetActive(true);
            inst.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            foreach (PrefabPool pp in prefabPools)
            {
                if (!pp.spawned.Remove(instance)) continue;
                pp.despawned.Add(instance);
                instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
                instance.gameObject.SetActive(false);
                instance.parent = transform;
                return;
            }
            Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
        }

        public void DespawnAll()
        {
            foreach (PrefabPool pp in prefabPools)
            {
                pp.Prune();
                foreach (Transform t in pp.spawned.ToArray()) Despawn(t);
            }
        }

        protected void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        Transform NewInstance(PrefabPool pp)
        {
            GameObject go = (GameObject)Object.Instantiate(pp.prefab.gameObject);
            go.name = pp.prefab.name + (++instanceNumber).ToString("000");
            go.transform.parent = transform;
            return go.transform;
        }
    }
}
