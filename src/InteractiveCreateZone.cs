using System;
using UnityEngine;

/// <summary>
/// Serialized description of a zone with ID, trigger position, placement, bounds centre, half size
/// and Euler rotation.
/// </summary>
[Serializable]
public class InteractiveCreateZone
{
    public int ID;

    public Vector3 PositionTriggerZone;

    public Vector3 Position;

    public Vector3 Center;

    public Vector3 HalfSize;

    public Vector3 Rotation;

    [NonSerialized]
    [HideInInspector]
    public Quaternion Qua;

    public InteractiveCreateZone()
    {
        // Qua is built in the constructor from Rotation, before Unity fills in any serialized
        // values, so InteractiveCarsStore builds it again in Awake. It is not serialized itself.
        Qua = Quaternion.Euler(this.Rotation);
    }
}
