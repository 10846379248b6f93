using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of bullet-hit effects (one per BulhitN.Material, in that order) and of blood pools.
/// A pooled object is free while inactive; the effect deactivates itself when done.
/// </summary>
public class BullHitCtrlPool : MonoBehaviour
{
    public static BullHitCtrlPool I;

    public GameObject[] HitPrefabs;
    public GameObject BloodPrefab;

    private List<GameObject>[] hitPools;
    private List<GameObject> bloodPool = new List<GameObject>();

    private void Awake()
    {
        I = this;
        hitPools = new List<GameObject>[HitPrefabs.Length];
        for (int i = 0; i < hitPools.Length; i++)
            hitPools[i] = new List<GameObject>();
    }

    /// <summary>
    /// An inactive effect of that index; the caller places and activates it.
    /// </summary>
    public GameObject GetHitObjectFromPool(int index)
    {
        return FromPool(hitPools[index], HitPrefabs[index]);
    }

    public GameObject GetBloodObjectFromPool()
    {
        return FromPool(bloodPool, BloodPrefab);
    }

    /// <summary>
    /// Shows the impact of a ray hit on a surface that has a BulhitN material.
    /// </summary>
    public void Hit(RaycastHit hit)
    {
        BulhitN bulHit = hit.collider.GetComponent<BulhitN>();
        if (bulHit != null)
            bulHit.Hit(hit.point, hit.normal);
    }

    /// <summary>
    /// Shows an impact at point on target, metal when target has no BulhitN material.
    /// </summary>
    public void Hit(Transform point, GameObject target)
    {
        BulhitN bulHit = target.GetComponent<BulhitN>();
        if (bulHit != null)
        {
            bulHit.Hit(point.position, point.forward);
            return;
        }
        GameObject effect = GetHitObjectFromPool((int)BulhitN.Material.Metal);
        effect.transform.position = point.position;
        effect.transform.rotation = point.rotation;
        effect.SetActive(true);
    }

    private GameObject FromPool(List<GameObject> pool, GameObject prefab)
    {
        for (int i = pool.Count - 1; i >= 0; i--)
        {
            if (pool[i] == null)
                pool.RemoveAt(i);
            else if (!pool[i].activeSelf)
                return pool[i];
        }
        GameObject created = Instantiate(prefab) as GameObject;
        created.SetActive(false);
        pool.Add(created);
        return created;
    }
}
