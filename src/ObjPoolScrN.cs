/*
 * Reuses hidden instances of each prefab instead of making new ones. Spawn finds the prefab's
 * list, making an empty pool on first use, and takes the last kept instance that still exists or
 * instantiates a new one. It then records instance → prefab in spawnedObjects. Recycle uses that
 * record to put an instance back in its prefab's list, detached and inactive, and destroys an
 * object with no record. The Count, Get and Destroy methods read or clear the same two static
 * maps, which persist across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools by prefab. Spawn takes an instance kept for the prefab, or makes a new one; Recycle
/// hides an instance and keeps it for the next Spawn of its prefab. A pool is made by CreatePool or
/// by the first Spawn of a prefab. An object not spawned from a pool is destroyed by Recycle.
/// </summary>
public static class ObjPoolScrN
{
    //prefab -> its hidden instances
    static Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();
    //spawned instance -> its prefab
    static Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();

    public static void CreatePool<T>(T prefab, int initialPoolSize) where T : Component
    {
        CreatePool(prefab.gameObject, initialPoolSize);
    }

    public static void CreatePool(GameObject prefab, int initialPoolSize)
    {
        // A later call for the same prefab does nothing, so initialPoolSize counts only on the
        // first call; a null prefab is ignored.
        if (prefab == null || pooledObjects.ContainsKey(prefab))
            return;
        var list = new List<GameObject>(initialPoolSize);
        pooledObjects.Add(prefab, list);
        for (int i = 0; i < initialPoolSize; i++)
        {
            // These instances stay inactive and have no entry in spawnedObjects until Spawn hands
            // them out.
            GameObject obj = Object.Instantiate(prefab);
            obj.SetActive(false);
            list.Add(obj);
        }
    }

    public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation, Transform parent) where T : Component
    {
        return Spawn(prefab.gameObject, position, rotation, parent).GetComponent<T>();
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
    {
        List<GameObject> list;
        if (!pooledObjects.TryGetValue(prefab, out list))
        {
            // An unknown prefab gets an empty pool here, so a later Recycle of this instance has a
            // list to add to.
            CreatePool(prefab, 0);
            list = pooledObjects[prefab];
        }
        GameObject obj = null;
        // Instances destroyed while they were kept (with their scene) are dropped.
        while (obj == null && list.Count > 0)
        {
            // Taking from the end reuses the most recently recycled instance first, and removing
            // the last element shifts nothing.
            obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        Transform tf;
        if (obj == null)
        {
            // A new instance is placed as it is made; a reused one is moved below. Either keeps
            // its world position when parented, since SetParent is called with true.
            obj = Object.Instantiate(prefab, position, rotation) as GameObject;
            tf = obj.transform;
        }
        else
        {
            tf = obj.transform;
            tf.position = position;
            tf.rotation = rotation;
        }
        if (parent != null)
            tf.SetParent(parent, true);
        // Activation comes after placing, so the object is enabled already at its new position.
        obj.SetActive(true);
        // The indexer overwrites an existing entry where Add would throw.
        spawnedObjects[obj] = prefab;
        return obj;
    }

    public static void Recycle<T>(T obj) where T : Component
    {
        Recycle(obj.gameObject);
    }

    public static void Recycle(GameObject obj)
    {
        GameObject prefab;
        if (spawnedObjects.TryGetValue(obj, out prefab))
            Recycle(obj, prefab);
        else
            Object.Destroy(obj);
    }

    static void Recycle(GameObject obj, GameObject prefab)
    {
        // Once its entry is removed, the instance no longer counts as spawned for CountSpawned,
        // GetSpawned or RecycleAll.
        spawnedObjects.Remove(obj);
        pooledObjects[prefab].Add(obj);
        // Detaching means that destroying the old parent does not destroy the kept instance.
        obj.transform.SetParent(null);
        obj.SetActive(false);
    }

    public static void RecycleAll<T>(T prefab) where T : Component
    {
        RecycleAll(prefab.gameObject);
    }

    public static void RecycleAll(GameObject prefab)
    {
        // The instances are copied out first because Recycle removes entries from spawnedObjects,
        // which must not change while foreach enumerates it.
        var list = new List<GameObject>();
        foreach (var pair in spawnedObjects)
            if (pair.Value == prefab)
                list.Add(pair.Key);
        for (int i = 0; i < list.Count; i++)
            Recycle(list[i], prefab);
    }

    public static int CountPooled<T>(T prefab) where T : Component
    {
        return CountPooled(prefab.gameObject);
    }

    public static int CountPooled(GameObject prefab)
    {
        List<GameObject> list;
        // Gives 0 both for a prefab that has no pool and for one whose pool is empty.
        return pooledObjects.TryGetValue(prefab, out list) ? list.Count : 0;
    }

    public static int CountSpawned<T>(T prefab) where T : Component
    {
        return CountSpawned(prefab.gameObject);
    }

    public static int CountSpawned(GameObject prefab)
    {
        int count = 0;
        // Scans every spawned instance of every prefab, so the cost grows with the total spawned
        // count.
        foreach (var value in spawnedObjects.Values)
            if (value == prefab)
                count++;
        return count;
    }

    /// <summary>
    /// A null list gives a new one; appendList false empties the given list first.
    /// </summary>
    public static List<GameObject> GetSpawned(GameObject prefab, List<GameObject> list, bool appendList)
    {
        if (list == null)
            list = new List<GameObject>();
        if (!appendList)
            list.Clear();
        foreach (var pair in spawnedObjects)
            if (pair.Value == prefab)
                list.Add(pair.Key);
        return list;
    }

    public static List<T> GetSpawned<T>(T prefab, List<T> list, bool appendList) where T : Component
    {
        if (list == null)
            list = new List<T>();
        if (!appendList)
            list.Clear();
        GameObject prefabObj = prefab.gameObject;
        foreach (var pair in spawnedObjects)
            if (pair.Value == prefabObj)
                list.Add(pair.Key.GetComponent<T>());
        return list;
    }

    public static List<GameObject> GetPooled(GameObject prefab, List<GameObject> list, bool appendList)
    {
        if (list == null)
            list = new List<GameObject>();
        if (!appendList)
            list.Clear();
        List<GameObject> pooled;
        // AddRange copies the references, so changing the returned list leaves the pool unchanged.
        if (pooledObjects.TryGetValue(prefab, out pooled))
            list.AddRange(pooled);
        return list;
    }

    public static List<T> GetPooled<T>(T prefab, List<T> list, bool appendList) where T : Component
    {
        if (list == null)
            list = new List<T>();
        if (!appendList)
            list.Clear();
        List<GameObject> pooled;
        if (pooledObjects.TryGetValue(prefab.gameObject, out pooled))
            for (int i = 0; i < pooled.Count; i++)
                list.Add(pooled[i].GetComponent<T>());
        return list;
    }

    /// <summary>
    /// Destroys the kept (hidden) instances of the prefab.
    /// </summary>
    public static void DestroyPooled(GameObject prefab)
    {
        List<GameObject> pooled;
        if (!pooledObjects.TryGetValue(prefab, out pooled))
            return;
        for (int i = 0; i < pooled.Count; i++)
            Object.Destroy(pooled[i]);
        // The list is cleared at once, so the next Spawn makes new instances rather than taking
        // ones being destroyed.
        pooled.Clear();
    }

    /// <summary>
    /// Recycles the prefab's spawned instances, then destroys all it keeps.
    /// </summary>
    public static void DestroyAll(GameObject prefab)
    {
        // Recycling first moves every live instance into the kept list, so DestroyPooled then
        // destroys those too.
        RecycleAll(prefab);
        DestroyPooled(prefab);
    }
}
