using System;
using UnityEngine;

/// <summary>
/// One point of a path that an AI car follows. A negative MaxSpeed lifts the speed limit.
/// </summary>
[Serializable]
public class WayPointsData
{
    public Vector3 Position;
    public float MaxSpeed = -1f;
}
