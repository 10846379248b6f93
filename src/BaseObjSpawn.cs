using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Базовый класс для спавна объектов вокруг целевого объекта. Вариант спавна, мобов, патронов и т.д.
/// </summary>
public class BaseSpawnObjects<T1, T2> {
    #region Public variables
    /// <summary>Asset. Maximum count of objects.</summary>
    public int MaxObjects = 10;
    /// <summary>Asset. Minimum spawn radius possible spawn points. Radius from target.</summary>
    public float MinRadiusSpawn = 30f;
    /// <summary>Asset. Maximum spawn radius possible spawn points. Radius from target.</summary>
    public float MaxRadiusSpawn = 40f;
    /// <summary>Asset. Despawn radius. Radius from target.</summary>
    public float RadiusDespawn = 85f;
    /// <summary>Asset. Object despawn time.</summary>
    public float DespawnTime = 1f;
    /// <summary>Asset. How often try to spawning.</summary>
    public float SpawnTime = 10f;
    /// <summary>Asset. Spawn objects depends on distances. Should be enabled.</summary>
    public bool IsSpawningOnDistance = true;
    /// <summary>Asset. Despawn objects depends on distances. Maybe disabled.</summary>
    public bool IsDespawningOnDistance = true;
    /// <summary>True - is the active mode. Objects respawn on a timer. False - is the passive mode. Objects respawn depending on the timer!!!</summary>
    public bool IsMultiTimer = true;
    /// <summary>Asset. Object target around which they will be spawned or which they will be seek.</summary>
    [HideInInspector]
    public Transform Target;
    /// <summary>
    /// Counter before spawning next object. Used if IsMultiTimer is True.
    /// </summary>
    public float spawnTimer = 0f;
    /// <summary>
    /// Despawn timer. Increase if players to far from spawn points.
    /// </summary>
    public float despawnTimer = 1f;
    /// <summary>
    /// The maximum count of possible points to spawning one object in one step. To optimize.
    /// </summary>
    public int OptimizeCountPossiblePoints = 20;
    /// <summary>List of possible spawn points.</summary>
    public List<T2> possiblePoints = new List<T2>();
    /// <summary>List of active objects.</summary>
    public List<T1> ActiveObjs = new List<T1>();
    /// <summary>List of non-active objects.</summary>
    public List<T1> DeactiveObjs = new List<T1>();
    /// <summary>
    /// Cached values filled in by the spawner; the sqr fields hold squared radii so distance checks
    /// can skip the square root, e.g. MinRadiusSpawn 30 gives sqrLowDist 900.
    /// </summary>
    public float sqrLowDist;
    public float sqrHighDist;
    public float sqrDespawnDist;
    public float invSqrDespawnDist;
    public int countPossiblePoints;
    public int objsMax;
    public int countActiveObjs;
    public int countDeactiveObjs;
    /// <summary>
    /// Scratch fields reused between steps to avoid allocating per frame; their meaning holds only
    /// inside a single spawn or despawn pass.
    /// </summary>
    public T1 t_obj;
    public Vector3 tmpV3;
    public Vector3 prevTargPos;
    public Vector3 targetPos;
    #endregion Public variables
}

/// <summary>
/// Empty MonoBehaviour; it adds no behaviour of its own.
/// </summary>
public class SpwnBaseN : MonoBehaviour {

}
