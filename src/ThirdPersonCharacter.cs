using System;
using UnityEngine;

/// <summary>
/// Moves a character's body. Each frame its controller fills Info (how and where to go), calls
/// PrepareToMove to plan the step and the heading, may adjust Info.DeltaMove, then calls Move.
/// A fallen character neither moves nor turns until it gets up.
/// </summary>
public class ThirdPersonCharacter : MonoBehaviour
{
    public MoveInfo Info = new MoveInfo();

    public float WalkSpeed = 1.5f;
    public float RunSpeed = 4f;
    /// <summary>
    /// Degrees per second.
    /// </summary>
    public float TurnSpeed = 360f;

    /// <summary>
    /// Raised when the character falls down.
    /// </summary>
    public event Action WasFallBack;

    private Animator anim;
    private Transform tf;
    private bool isCrouch;
    private bool isFallen;
    private float forwardAmount;
    private float animForward;

    public bool IsCrouch
    {
        get { return isCrouch; }
        set
        {
            isCrouch = value;
            if (anim != null)
                anim.SetBool(AnimatorHashes.b_Crouch, value);
        }
    }

    private void Awake()
    {
        anim = GetComponent<Animator>();
        tf = transform;
        Info.CurPos = tf.position;
        Info.CurRotate = Info.FutureRotate = tf.rotation;
    }

    /// <summary>
    /// Plans this frame from Info.TypeMove and Info.Direction: FutureRotate faces the direction and
    /// DeltaMove is the step at the walking or running speed (none when idle or fallen).
    /// </summary>
    public void PrepareToMove()
    {
        Info.CurPos = tf.position;
        Info.CurRotate = tf.rotation;

        Vector3 dir = Info.Direction;
        dir.y = 0f;
        if (dir.x * dir.x + dir.z * dir.z > 0.0001f)
        {
            dir = dir.normalized;
            Info.FutureRotate = Quaternion.LookRotation(dir);
        }
        else
        {
            dir = Vector3.zero;
            Info.FutureRotate = Info.CurRotate;
        }

        float speed = 0f;
        if (!isFallen)
        {
            if (Info.TypeMove == MovementType.Run)
                speed = RunSpeed;
            else if (Info.TypeMove == MovementType.Walk)
                speed = WalkSpeed;
        }
        forwardAmount = speed <= 0f ? 0f : Info.TypeMove == MovementType.Run ? 1f : 0.5f;
        Info.DeltaMove = dir * (speed * Time.deltaTime);
    }

    /// <summary>
    /// Turns toward Info.FutureRotate and shifts the body by Info.DeltaMove.
    /// </summary>
    public void Move()
    {
        if (!isFallen)
        {
            tf.rotation = Quaternion.RotateTowards(tf.rotation, Info.FutureRotate, TurnSpeed * Time.deltaTime);
            tf.position += Info.DeltaMove;
        }
        else
        {
            forwardAmount = 0f;
        }
        Info.CurPos = tf.position;
        Info.CurRotate = tf.rotation;

        animForward = Info.DampAnim > 0f ? Mathf.Lerp(animForward, forwardAmount, Time.deltaTime / Info.DampAnim) : forwardAmount;
        if (anim != null)
            anim.SetFloat(AnimatorHashes.f_Forward, animForward);
    }

    /// <summary>
    /// 0 none, 1 melee, 2 gun.
    /// </summary>
    public void Attake(int type)
    {
        if (anim == null)
            return;
        anim.SetBool("Fight", type == 1);
        anim.SetBool(AnimatorHashes.b_MachineGunMode, type == 2);
    }

    /// <summary>
    /// true knocks the character down and raises WasFallBack; false gets it up again.
    /// </summary>
    public void FallBack(bool state)
    {
        if (state)
        {
            isFallen = true;
            Info.DeltaMove = Vector3.zero;
            if (anim != null)
                anim.SetTrigger(AnimatorHashes.t_FallGround);
            if (WasFallBack != null)
                WasFallBack();
        }
        else
        {
            isFallen = false;
        }
    }

    /// <summary>
    /// Standing, not crouching, not moving.
    /// </summary>
    public void SetDefault()
    {
        isFallen = false;
        IsCrouch = false;
        Attake(0);
        Info.TypeMove = MovementType.Idle;
        Info.Direction = Vector3.zero;
        Info.DeltaMove = Vector3.zero;
        Info.CurPos = transform.position;
        Info.CurRotate = Info.FutureRotate = transform.rotation;
        forwardAmount = animForward = 0f;
    }
}
