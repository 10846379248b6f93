using UnityEngine;

/// <summary>
/// The player's own walking: while active, the joystick motion, turned by the camera's heading,
/// tells the character where to go. A small push walks, a strong one runs.
/// </summary>
public class ThirdPersonUserControl
{
    private const float walkThreshold = 0.1f;
    private const float runThreshold = 0.6f;

    private ThirdPersonCharacter moveControl;
    private bool isActive;

    public void Init(CharAbout character)
    {
        moveControl = character.MoveControl;
    }

    /// <summary>
    /// Turning control off leaves the character standing.
    /// </summary>
    public void Active(bool state)
    {
        isActive = state;
        if (!state && moveControl != null)
        {
            moveControl.Info.TypeMove = MovementType.Idle;
            moveControl.Info.Direction = Vector3.zero;
            moveControl.Info.DeltaMove = Vector3.zero;
        }
    }

    /// <summary>
    /// motion is the joystick (x right, y forward, -1..1); only the heading of cameraRotation
    /// counts.
    /// </summary>
    public void ManualControl(Vector2 motion, Quaternion cameraRotation)
    {
        if (!isActive || moveControl == null)
            return;

        Vector3 forward = cameraRotation * Vector3.forward;
        forward.y = 0f;
        forward = forward.normalized;
        Vector3 right = new Vector3(forward.z, 0f, -forward.x);

        float amount = motion.magnitude;
        MoveInfo info = moveControl.Info;
        info.TypeMove = amount >= runThreshold ? MovementType.Run : amount >= walkThreshold ? MovementType.Walk : MovementType.Idle;
        info.Direction = info.TypeMove == MovementType.Idle ? Vector3.zero : forward * motion.y + right * motion.x;
        moveControl.PrepareToMove();
        moveControl.Move();
    }
}
