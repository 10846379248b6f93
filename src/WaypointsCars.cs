/*
 * Splits this object's children into a base checkpoint, which is child 0 and hidden on Awake, and
 * car waypoints, which are all remaining children in order. The object therefore needs at least
 * one child. Activating the checkpoint also adds it as a target for the guide arrow, and
 * deactivating removes it. GetWaypoint picks a waypoint at random.
 */
using UnityEngine;

public class WaypointsCars : MonoBehaviour
{
    public static WaypointsCars I;

    [HideInInspector]
    public TriggerZone MainCheckPoint;
    private Transform[] Waypoints;


    void Awake()
    {
        I = this;

        //База
        MainCheckPoint = transform.GetChild(0).GetComponent<TriggerZone>();
        MainCheckPoint.gameObject.SetActive(false);

        // With only one child, this array is empty and GetWaypoint returns null.
        Waypoints = new Transform[transform.childCount - 1];

        for (int i = 1; i < transform.childCount; i++)
            Waypoints[i - 1] = transform.GetChild(i);
    }

    public void ActiveMainCheckPoint()
    {
        MainCheckPoint.gameObject.SetActive(true);
        CheckPointArrow.Instance.AddTarget(MainCheckPoint.gameObject.transform);
    }

    public void InActiveMainCheckPoint()
    {
        MainCheckPoint.gameObject.SetActive(false);
        CheckPointArrow.Instance.Remove(MainCheckPoint.gameObject.transform);
    }

    public Transform GetWaypoint()
    {
        // The integer Random.Range excludes its upper bound, so every index from 0 to Length-1 can
        // be picked.
        return (Waypoints != null && Waypoints.Length > 0) ? Waypoints[Random.Range(0, Waypoints.Length)] : null;
    }
}
