using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One point of a traffic lane or connector. A car, or a traffic light, holds a point by writing
/// its ID into reservationID; 0 means the point is free.
/// </summary>
[Serializable]
public class TSPoints
{
    public Vector3 point;
    /// <summary>
    /// The speed a car may have when it gets here; no limit by default.
    /// </summary>
    public float maxSpeedLimit = float.MaxValue;

    /// <summary>
    /// Measured by the manager in Awake: the length to the next point of the same lane or
    /// connector, 0 at its last point.
    /// </summary>
    [HideInInspector] public float distanceToNextPoint;
    /// <summary>
    /// Measured by the manager in Awake: the index of the point beside this one on the lane's
    /// left or right link, -1 when there is none.
    /// </summary>
    [HideInInspector] public int leftParalelLaneIndex = -1;
    [HideInInspector] public int rightParalelLaneIndex = -1;
    /// <summary>
    /// Measured by the manager in Awake on connector points: the points of other lanes and
    /// connectors that this one crosses. A car on this point holds them too.
    /// </summary>
    [HideInInspector] public List<TSConnectorOtherPoints> nearPoints = new List<TSConnectorOtherPoints>();

    [NonSerialized] public int reservationID;
    [NonSerialized, XmlIgnore] public TScarsAITraff carwhoReserved;
}
