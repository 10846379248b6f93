using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The manager of the pedestrian lanes: the lanes under it, their point objects, and nearest
/// point look-ups for walkers and cops.
/// </summary>
public class MTLCtrlN : MonoBehaviour
{
    public static MTLCtrlN I;

    /// <summary>
    /// Taken from the children in Awake when left empty.
    /// </summary>
    public LaneController[] lanes;
    /// <summary>
    /// The point objects of every lane, where cops on foot may appear.
    /// </summary>
    [HideInInspector] public List<Transform> points = new List<Transform>();

    public int CountLanes { get { return lanes == null ? 0 : lanes.Length; } }

    void Awake()
    {
        I = this;

        if (CountLanes == 0)
            lanes = GetComponentsInChildren<LaneController>();

        points.Clear();
        for (int i = 0; i < lanes.Length; i++)
        {
            Transform lane = lanes[i].transform;
            for (int j = 0; j < lane.childCount; j++)
                points.Add(lane.GetChild(j));
        }
    }

    /// <summary>
    /// Index of the lane point nearest to pos, over all lanes; lane gets its lane, or null when
    /// there are no points.
    /// </summary>
    public int GetClosestPoint(Vector3 pos, out LaneController lane)
    {
        lane = null;
        int index = 0;
        float best = float.MaxValue;
        for (int i = CountLanes - 1; i >= 0; i--)
        {
            LaneController lc = lanes[i];
            for (int j = lc.CountPoints - 1; j >= 0; j--)
            {
                float d = (lc.points[j] - pos).sqrMagnitude;
                if (d < best)
                {
                    best = d;
                    lane = lc;
                    index = j;
                }
            }
        }
        return index;
    }

    /// <summary>
    /// The point object nearest to target among those at least sqrt(minSqrDistance) away from it,
    /// so that who appears there is out of the player's sight; null when there is none.
    /// </summary>
    public Transform GetNearPoint(Transform target, int minSqrDistance)
    {
        Vector3 pos = target.position;
        Transform near = null;
        float best = float.MaxValue;
        for (int i = points.Count - 1; i >= 0; i--)
        {
            float d = (points[i].position - pos).sqrMagnitude;
            if (d >= minSqrDistance && d < best)
            {
                best = d;
                near = points[i];
            }
        }
        return near;
    }
}
