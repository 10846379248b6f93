/*
 * Lets prefabs and components call the object pool directly, as in prefab.Spawn(...), by
 * forwarding each call to the static ObjPoolScrN methods. Each operation has Component and
 * GameObject overloads, and the shorter GetSpawned and GetPooled overloads fill in defaults before
 * forwarding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class ObjectPoolExtensions
{
    public static void CreatePool<T>(this T prefab, int initialPoolSize = 0) where T : Component
    {
        // initialPoolSize defaults to 0 and is passed on as given.
        ObjPoolScrN.CreatePool<T>(prefab, initialPoolSize);
    }

    public static void CreatePool(this GameObject prefab, int initialPoolSize = 0)
    {
        ObjPoolScrN.CreatePool(prefab, initialPoolSize);
    }

    public static T Spawn<T>(this T prefab, Transform parent, Vector3 position, Quaternion rotation) where T : Component
    {
        // This overload takes the parent first but passes it last to the pool, so the two Spawn
        // forms take their arguments in different orders.
        return ObjPoolScrN.Spawn(prefab, position, rotation, parent);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        return ObjPoolScrN.Spawn(prefab, position, rotation, parent);
    }

    public static GameObject DefaultSpawn(this GameObject prefab, Transform parent = null)
    {
        // Spawns at the prefab's own stored position, with the TransEx.RotZero rotation instead of
        // the prefab's rotation.
        return ObjPoolScrN.Spawn(prefab, prefab.transform.position, TransEx.RotZero, parent);
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        // These wrappers add no checks of their own, so null or unpooled input gets whatever
        // ObjPoolScrN does with it.
        ObjPoolScrN.Recycle(obj);
    }

    public static void Recycle(this GameObject obj)
    {
        ObjPoolScrN.Recycle(obj);
    }

    public static void RecycleAll<T>(this T prefab) where T : Component
    {
        ObjPoolScrN.RecycleAll(prefab);
    }

    public static void RecycleAll(this GameObject prefab)
    {
        ObjPoolScrN.RecycleAll(prefab);
    }

    public static int CountPooled<T>(this T prefab) where T : Component
    {
        return ObjPoolScrN.CountPooled(prefab);
    }

    public static int CountPooled(this GameObject prefab)
    {
        return ObjPoolScrN.CountPooled(prefab);
    }

    public static int CountSpawned<T>(this T prefab) where T : Component
    {
        return ObjPoolScrN.CountSpawned(prefab);
    }

    public static int CountSpawned(this GameObject prefab)
    {
        return ObjPoolScrN.CountSpawned(prefab);
    }

    public static List<GameObject> GetSpawned(this GameObject prefab, List<GameObject> list, bool appendList)
    {
        return ObjPoolScrN.GetSpawned(prefab, list, appendList);
    }

    public static List<GameObject> GetSpawned(this GameObject prefab, List<GameObject> list)
    {
        // The two-argument form passes false for appendList.
        return ObjPoolScrN.GetSpawned(prefab, list, false);
    }

    public static List<GameObject> GetSpawned(this GameObject prefab)
    {
        // With no list argument, null is passed, so the returned list is whatever ObjPoolScrN
        // provides.
        return ObjPoolScrN.GetSpawned(prefab, null, false);
    }

    public static List<T> GetSpawned<T>(this T prefab, List<T> list, bool appendList) where T : Component
    {
        return ObjPoolScrN.GetSpawned(prefab, list, appendList);
    }

    public static List<T> GetSpawned<T>(this T prefab, List<T> list) where T : Component
    {
        return ObjPoolScrN.GetSpawned(prefab, list, false);
    }

    public static List<T> GetSpawned<T>(this T prefab) where T : Component
    {
        return ObjPoolScrN.GetSpawned(prefab, null, false);
    }

    public static List<GameObject> GetPooled(this GameObject prefab, List<GameObject> list, bool appendList)
    {
        return ObjPoolScrN.GetPooled(prefab, list, appendList);
    }

    public static List<GameObject> GetPooled(this GameObject prefab, List<GameObject> list)
    {
        return ObjPoolScrN.GetPooled(prefab, list, false);
    }

    public static List<GameObject> GetPooled(this GameObject prefab)
    {
        return ObjPoolScrN.GetPooled(prefab, null, false);
    }

    public static List<T> GetPooled<T>(this T prefab, List<T> list, bool appendList) where T : Component
    {
        return ObjPoolScrN.GetPooled(prefab, list, appendList);
    }

    public static List<T> GetPooled<T>(this T prefab, List<T> list) where T : Component
    {
        return ObjPoolScrN.GetPooled(prefab, list, false);
    }

    public static List<T> GetPooled<T>(this T prefab) where T : Component
    {
        return ObjPoolScrN.GetPooled(prefab, null, false);
    }

    public static void DestroyPooled(this GameObject prefab)
    {
        ObjPoolScrN.DestroyPooled(prefab);
    }

    public static void DestroyPooled<T>(this T prefab) where T : Component
    {
        // Unlike the other generic wrappers, this passes prefab.gameObject rather than the
        // component, so the component and GameObject forms forward the same argument.
        ObjPoolScrN.DestroyPooled(prefab.gameObject);
    }

    public static void DestroyAll(this GameObject prefab)
    {
        ObjPoolScrN.DestroyAll(prefab);
    }

    public static void DestroyAll<T>(this T prefab) where T : Component
    {
        // As with DestroyPooled, the GameObject is passed instead of the component.
        ObjPoolScrN.DestroyAll(prefab.gameObject);
    }
}
