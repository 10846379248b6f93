using UnityEngine;

/// <summary>
/// Base class for data used to load GameObjects.
/// </summary>
public abstract class InitData
{
    /// <summary>
    /// Public vector3 for Postion.
    /// </summary>
    public Vector3 Position;
    /// <summary>
    /// Public vector3 for Rotation.
    /// </summary>
    public Vector3 Rotation;
    /// <summary>
    /// Public vector3 for Scale.
    /// </summary>
    public Vector3 Scale;
}
