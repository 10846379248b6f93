using System;
using UnityEngine;

/// <summary>
/// A traffic lane: its points in driving order, the connectors that leave its end for other
/// lanes, the lanes beside it, its speed and how full of cars it may get.
/// </summary>
[Serializable]
public class TSLaneInfo
{
    /// <summary>
    /// Who may use a lane or connector.
    /// </summary>
    public enum VehicleType
    {
        Light,
        Pedestrians,
    }

    public TSPoints[] points = new TSPoints[0];
    public TSLaneConnector[] connectors = new TSLaneConnector[0];
    /// <summary>
    /// Index of the lane beside this one on its left or right, -1 when there is none. A lane
    /// whose link points back here on the same side runs the other way.
    /// </summary>
    public int laneLinkLeft = -1;
    public int laneLinkRight = -1;
    public float maxSpeed = 14f;
    /// <summary>
    /// The share of the lane's length that cars may fill before the spawner skips it.
    /// </summary>
    public float trafficDensity = 0.5f;

    /// <summary>
    /// Measured by the manager in Awake.
    /// </summary>
    [HideInInspector] public float totalDistance;
    /// <summary>
    /// The share of the lane's length the cars on it take up now.
    /// </summary>
    [NonSerialized] public float totalOcupation;

    public int CountPoints { get { return points == null ? 0 : points.Length; } }
}
