using UnityEngine;

/// <summary>
/// One frame of a character's movement, shared between its controller (AI or user) and its
/// ThirdPersonCharacter: the controller sets TypeMove and Direction, PrepareToMove fills the
/// rest, and Move applies DeltaMove and the turn.
/// </summary>
public class MoveInfo
{
    public MovementType TypeMove;
    /// <summary>
    /// Wanted heading in world space; only x and z count. Zero keeps the current heading.
    /// </summary>
    public Vector3 Direction;
    /// <summary>
    /// Planned shift of the body for this frame.
    /// </summary>
    public Vector3 DeltaMove;
    public Vector3 CurPos;
    public Quaternion CurRotate = Quaternion.identity;
    public Quaternion FutureRotate = Quaternion.identity;
    /// <summary>
    /// Damping time for the animator's speed parameter; 0 sets it at once.
    /// </summary>
    public float DampAnim;
}
