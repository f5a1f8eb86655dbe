// Stand-in for PathologicalGames PoolManager: PoolManager.Pools, SpawnPool and PrefabPool. A SpawnPool
// registers itself under its name; Spawn reuses a despawned instance or instantiates the prefab, Despawn
// deactivates the instance for reuse.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict
{
    private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

    public SpawnPoolsDict()
    {
        Engine.Resetting += pools.Clear;
    }

    public SpawnPool this[string key]
    {
        get { return pools[key]; }
    }

    public bool ContainsKey(string poolName)
    {
        return pools.ContainsKey(poolName);
    }

    internal void Add(SpawnPool spawnPool)
    {
        pools[spawnPool.poolName] = spawnPool;
    }

    internal void Remove(SpawnPool spawnPool)
    {
        SpawnPool registered;
        if (pools.TryGetValue(spawnPool.poolName, out registered) && ReferenceEquals(registered, spawnPool))
        {
            pools.Remove(spawnPool.poolName);
        }
    }
}

public class SpawnPool : MonoBehaviour
{
    public string poolName = string.Empty;
    public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

    private readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

    private void Awake()
    {
        if (string.IsNullOrEmpty(poolName))
        {
            poolName = gameObject.name;
        }
        PoolManager.Pools.Add(this);
    }

    private void OnDestroy()
    {
        PoolManager.Pools.Remove(this);
    }

    public void CreatePrefabPool(PrefabPool prefabPool)
    {
        if (prefabPools.Contains(prefabPool))
        {
            return;
        }
        prefabPool.spawnPool = this;
        prefabPools.Add(prefabPool);
        prefabPool.PreloadInstances();
    }

    public Transform Spawn(Transform prefab)
    {
        PrefabPool prefabPool = prefabPools.Find(pool => pool.prefab == prefab);
        if (prefabPool == null)
        {
            prefabPool = new PrefabPool(prefab);
            CreatePrefabPool(prefabPool);
        }
        return prefabPool.SpawnInstance();
    }

    /// <summary>
    /// An instance that no PrefabPool has spawned is silently ignored here, whereas PoolManager
    /// logs an error for it.
    /// </summary>
    public void Despawn(Transform instance)
    {
        foreach (PrefabPool prefabPool in prefabPools)
        {
            if (prefabPool.DespawnInstance(instance))
            {
                return;
            }
        }
    }
}

public class PrefabPool
{
    public Transform prefab;
    public int preloadAmount = 1;
    public bool limitInstances;
    public int limitAmount = 100;
    public SpawnPool spawnPool;

    private readonly List<Transform> spawned = new List<Transform>();
    private readonly List<Transform> despawned = new List<Transform>();

    public PrefabPool(Transform prefab)
    {
        this.prefab = prefab;
    }

    internal void PreloadInstances()
    {
        while (spawned.Count + despawned.Count < preloadAmount)
        {
            Transform instance = NewInstance();
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }
    }

    internal Transform SpawnInstance()
    {
        Transform instance;
        if (despawned.Count > 0)
        {
            instance = despawned[0];
            despawned.RemoveAt(0);
        }
        else
        {
            if (limitInstances && spawned.Count >= limitAmount)
            {
                return null;
            }
            instance = NewInstance();
        }
        spawned.Add(instance);
        instance.gameObject.SetActive(true);
        return instance;
    }

    internal bool DespawnInstance(Transform instance)
    {
        if (!spawned.Remove(instance))
        {
            return false;
        }
        instance.gameObject.SetActive(false);
        despawned.Add(instance);
        return true;
    }

    private Transform NewInstance()
    {
        Transform instance = Object.Instantiate(prefab, spawnPool.transform);
        instance.name = prefab.name + (spawned.Count + despawned.Count + 1).ToString("000");
        return instance;
    }
}
