using System;
using UnityEngine;

/// <summary>
/// A pedestrian lane: its child objects are its points in walking order. Each end may link to
/// points of other lanes, where a walker may carry on.
/// </summary>
public class LaneController : MonoBehaviour
{
    /// <summary>
    /// A link from this lane's end to a point of another lane.
    /// </summary>
    [Serializable]
    public class LaneToLane
    {
        public LaneController targetLane;
        public int NumTargetPoint;
    }

    /// <summary>
    /// Filled from the children's positions in Awake when left empty.
    /// </summary>
    public Vector3[] points;
    public LaneToLane[] lanesFromStart = new LaneToLane[0];
    public LaneToLane[] lanesFromEnd = new LaneToLane[0];

    public int CountPoints { get { return points == null ? 0 : points.Length; } }

    void Awake()
    {
        if (CountPoints > 0) return;

        Transform tf = transform;
        points = new Vector3[tf.childCount];
        for (int i = 0; i < points.Length; i++)
            points[i] = tf.GetChild(i).position;
    }
}
