// Stand-in for PathologicalGames PoolManager: real pools. PoolManager.Pools holds the SpawnPools
// by name; a SpawnPool (a component) spawns instances of any prefab, reusing despawned ones, and
// despawns them (deactivated under the pool). A prefab gets its own pool on its first Spawn.
// Cleared on EngineHost.Reset.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>Every live SpawnPool by its poolName.</summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager() { EngineHost.ResetHook += Pools.Clear; }
    }

    /// <summary>The pools by name.</summary>
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> mPools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                if (!TryGetValue(key, out SpawnPool pool))
                    throw new KeyNotFoundException("A Pool with the name '" + key + "' not found. Pools=" + string.Join(", ", mPools.Keys));
                return pool;
            }
        }

        public bool ContainsKey(string poolName) => TryGetValue(poolName, out _);
        public bool TryGetValue(string poolName, out SpawnPool spawnPool) => mPools.TryGetValue(poolName, out spawnPool) && spawnPool != null;

        /// <summary>Creates a pool on a new GameObject named poolName + "Pool".</summary>
        public SpawnPool Create(string poolName) => Create(poolName, new GameObject(poolName + "Pool"));

        /// <summary>Adds a pool named poolName to owner (e.g. an object under a Canvas).</summary>
        public SpawnPool Create(string poolName, GameObject owner)
        {
            var pool = owner.AddComponent<SpawnPool>();
            Remove(pool);
            pool.poolName = poolName;
            Add(pool);
            return pool;
        }

        internal void Add(SpawnPool pool)
        {
            if (mPools.TryGetValue(pool.poolName, out SpawnPool old) && old != null)
            {
                if (old != pool) Debug.LogError("A pool with the name '" + pool.poolName + "' already exists.");
                return;
            }
            mPools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            if (pool.poolName != null && mPools.TryGetValue(pool.poolName, out SpawnPool p) && ReferenceEquals(p, pool)) mPools.Remove(pool.poolName);
        }

        internal void Clear() => mPools.Clear();
    }

    /// <summary>A pool of instances of one or more prefabs, parented under the pool's GameObject.</summary>
    public class SpawnPool : MonoBehaviour
    {
        /// <summary>The name in PoolManager.Pools; empty takes the GameObject's name without "Pool".</summary>
        public string poolName = "";
        public bool dontDestroyOnLoad;
        /// <summary>Logs each spawn.</summary>
        public bool logMessages;

        /// <summary>Per prefab: the instances out (spawned) and the ones waiting (despawned).</summary>
        readonly Dictionary<Transform, (List<Transform> spawned, List<Transform> despawned)> mPrefabPools =
            new Dictionary<Transform, (List<Transform>, List<Transform>)>();

        public Transform group => transform;

        void Awake()
        {
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
            if (string.IsNullOrEmpty(poolName)) poolName = name.Replace("Pool", "").Replace("(Clone)", "");
            PoolManager.Pools.Add(this);
        }

        void OnDestroy() => PoolManager.Pools.Remove(this);

        public Transform Spawn(GameObject prefab) => Spawn(prefab.transform);
        public Transform Spawn(Transform prefab) => Spawn(prefab, Vector3.zero, Quaternion.identity, null);

        /// <summary>Reuses a despawned instance of prefab or makes a new one, places it, activates
        /// it and broadcasts OnSpawned(pool) to it.</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            if (!mPrefabPools.TryGetValue(prefab, out var pp))
                mPrefabPools[prefab] = pp = (new List<Transform>(), new List<Transform>());
            pp.despawned.RemoveAll(t => t == null);
            Transform inst;
            if (pp.despawned.Count > 0)
            {
                inst = pp.despawned[0];
                pp.despawned.RemoveAt(0);
            }
            else
            {
                inst = Instantiate(prefab, pos, rot, group);
                inst.name += (pp.spawned.Count + pp.despawned.Count + 1).ToString("000");
            }
            pp.spawned.Add(inst);
            inst.SetParent(parent != null ? parent : group, true);
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            if (logMessages) Debug.Log("SpawnPool " + poolName + ": spawned " + inst.name);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        /// <summary>Broadcasts OnDespawned(pool), deactivates the instance and puts it back under the pool.</summary>
        public void Despawn(Transform instance)
        {
            var pp = mPrefabPools.Values.FirstOrDefault(p => p.spawned.Contains(instance) || p.despawned.Contains(instance));
            if (pp.spawned == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": " + instance?.name + " not found in SpawnPool");
                return;
            }
            if (!pp.spawned.Contains(instance))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " has already been despawned. You cannot despawn something more than once!");
                return;
            }
            pp.spawned.Remove(instance);
            pp.despawned.Add(instance);
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            if (instance.parent != group) instance.SetParent(group, true);
        }

        /// <summary>Despawns every spawned instance.</summary>
        public void DespawnAll()
        {
            foreach (Transform t in mPrefabPools.Values.SelectMany(p => p.spawned).ToArray()) Despawn(t);
        }
    }
}
