/*
 * Hands out pooled prefab instances from the "Prefabs" SpawnPool, registering a pool for each
 * Resources path on its first request. The pool and the path-to-prefab dictionary are static and
 * are created with the lazily built singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrefabController
{
    private static PrefabController PREFAB_CONTROLLER;
    private static SpawnPool spawnPool;
    private static Dictionary<string, Transform> prefabDictionary;

    public static PrefabController GetInstance()
    {
        if (PREFAB_CONTROLLER == null)
        {
            PREFAB_CONTROLLER = new PrefabController();
            spawnPool = PoolManager.Pools["Prefabs"];
            prefabDictionary = new Dictionary<string, Transform>();
        }

        return PREFAB_CONTROLLER;
    }

    public Transform GetPrefab(string path)
    {
        // The asset is loaded on every call; only the first call for a path creates its pool,
        // which preloads one instance and has no instance limit.
        Transform transform = Resources.Load<Transform>(path);

        if (!prefabDictionary.ContainsKey(path))
        {
            PrefabPool prefabPool = new PrefabPool(transform);
            prefabPool.preloadAmount = 1;
            prefabPool.limitInstances = false;
            spawnPool._perPrefabPoolOptions.Add(prefabPool);
            spawnPool.CreatePrefabPool(prefabPool);
            prefabDictionary.Add(path, transform);
        }

        return spawnPool.Spawn(transform);
    }

    public void removePrefab(Transform transform)
    {

        SpawnPool prefabPool = PoolManager.Pools["Prefabs"];
        prefabPool.Despawn(transform);

        // Removes at most one entry; the break leaves the loop before the changed dictionary's
        // enumerator is used again.
        foreach (KeyValuePair<string, Transform> item in prefabDictionary)
        {
            if (item.Value.Equals(transform))
            {
                prefabDictionary.Remove(item.Key);
                break;
            }
        }
    }
}
