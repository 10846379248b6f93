using System;
using UnityEngine;

/// <summary>
/// A car's drive controller, fed by the traffic AI (or by the player through
/// CarCtrlStyleELRIVIO): gas, brake, handbrake and steer move the car by setting its
/// Rigidbody's velocity and rotation each fixed step. Gas here is the engine's pull in the chosen
/// gear, so with reverseGear on it drives the car backwards. Speeds are in metres per second.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class CarCtrlStyleTGA : MonoBehaviour
{
    /// <summary>
    /// Engine torque over this gives the pull in m/s² at full gas.
    /// </summary>
    const float TorquePerAcceleration = 500f;
    /// <summary>
    /// Air drag: the pull of 3000 torque levels off at about 40 m/s.
    /// </summary>
    const float Drag = 0.00375f;
    const float Rolling = 0.3f;
    const float BrakeDeceleration = 12f;
    const float HandbrakeDeceleration = 8f;
    const float MaxReverseSpeed = 8f;
    const float MaxSteerAngle = 35f;
    const float WheelBase = 2.6f;
    /// <summary>
    /// How fast the tyres kill sideways sliding, in m/s², with and without the handbrake.
    /// </summary>
    const float Grip = 25f;
    const float HandbrakeGrip = 4f;

    /// <summary>
    /// A wheel: WCTransform is where it touches the road.
    /// </summary>
    [Serializable]
    public class WheelInfo
    {
        public Transform WCTransform;
    }

    public WheelInfo FrontLeft = new WheelInfo();
    public float engineTorque = 3000f;
    public float minEngineRPM = 800f;
    public float maxEngineRPM = 6000f;

    [HideInInspector] public float gasInput;
    [HideInInspector] public float brakeInput;
    [HideInInspector] public float steerInput;
    [HideInInspector] public float handbrakeInput;
    [HideInInspector] public bool reverseGear;
    /// <summary>
    /// The traffic AI drives this car.
    /// </summary>
    [HideInInspector] public bool AIController;
    /// <summary>
    /// Set to put the car back as new on its next fixed step: whole, at rest, inputs cleared.
    /// </summary>
    [HideInInspector] public bool repairNow;
    [HideInInspector] public float speed;
    [HideInInspector] public float engineRPM;

    Rigidbody rb;
    Transform tf;
    CrLScrN life;
    TScarsAITraff ai;
    VehicleDetails details;

    /// <summary>
    /// The car is alive and on its wheels.
    /// </summary>
    public bool canControl
    {
        get { return (life == null || life.Life > 0f) && tf.up.y > 0.5f; }
    }

    protected virtual void Awake()
    {
        rb = GetComponent<Rigidbody>();
        tf = transform;
        life = GetComponent<CrLScrN>();
        ai = GetComponent<TScarsAITraff>();
        details = GetComponent<VehicleDetails>();
        if (FrontLeft.WCTransform == null)
            FrontLeft.WCTransform = tf;
        engineRPM = minEngineRPM;
    }

    public void SetInputParam(InputCar input)
    {
        // A car on its roof gets no pull from its wheels.
        gasInput = input.isUpDown ? 0f : input.throttle;
        brakeInput = input.brake;
        steerInput = input.steer;
    }

    /// <summary>
    /// Someone drives the car: its traffic AI, or a passenger at the wheel.
    /// </summary>
    public bool IsCarRiding()
    {
        return (AIController && ai != null && ai.isActiveAndEnabled) || (details != null && details.HasPassengers);
    }

    /// <summary>
    /// The share of full pull the engine gives this step.
    /// </summary>
    protected virtual float Throttle(float forwardSpeed)
    {
        return Mathf.Clamp01(gasInput);
    }

    void FixedUpdate()
    {
        if (repairNow)
            Repair();

        float dt = Time.fixedDeltaTime;
        Quaternion rot = tf.rotation;
        Vector3 forward = rot * Vector3.forward;
        Vector3 right = rot * Vector3.right;
        Vector3 velocity = rb.velocity;
        float forwardSpeed = Vector3.Dot(velocity, forward);
        float sideSpeed = Vector3.Dot(velocity, right);

        bool control = canControl;
        float throttle = control ? Throttle(forwardSpeed) : 0f;
        float pull = throttle * engineTorque / TorquePerAcceleration;
        if (reverseGear)
            forwardSpeed -= -forwardSpeed < MaxReverseSpeed ? pull * dt : 0f;
        else
            forwardSpeed += pull * dt;

        float handbrake = Mathf.Clamp01(handbrakeInput);
        float slowing = Mathf.Clamp01(brakeInput) * BrakeDeceleration + handbrake * HandbrakeDeceleration + Rolling
            + Drag * forwardSpeed * forwardSpeed;
        forwardSpeed = Mathf.MoveTowards(forwardSpeed, 0f, slowing * dt);
        sideSpeed = Mathf.MoveTowards(sideSpeed, 0f, (handbrake > 0.5f ? HandbrakeGrip : Grip) * dt);

        if (control)
        {
            float steer = Mathf.Clamp(steerInput, -1f, 1f) * MaxSteerAngle * Mathf.Deg2Rad;
            float yaw = forwardSpeed / WheelBase * (float)Math.Tan(steer) * dt * Mathf.Rad2Deg;
            if (yaw != 0f)
            {
                rot = rot * Quaternion.Euler(0f, yaw, 0f);
                rb.MoveRotation(rot);
                forward = rot * Vector3.forward;
                right = rot * Vector3.right;
            }
        }

        Vector3 moved = forward * forwardSpeed + right * sideSpeed;
        moved.y = velocity.y;
        rb.velocity = moved;

        speed = new Vector2(moved.x, moved.z).magnitude;
        float load = Mathf.Max(throttle, Mathf.Abs(forwardSpeed) / (reverseGear ? MaxReverseSpeed : 40f));
        engineRPM = Mathf.Lerp(engineRPM, minEngineRPM + (maxEngineRPM - minEngineRPM) * Mathf.Clamp01(load), dt * 5f);
    }

    void Repair()
    {
        repairNow = false;
        gasInput = brakeInput = steerInput = handbrakeInput = 0f;
        reverseGear = false;
        speed = 0f;
        engineRPM = minEngineRPM;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        if (life != null)
            life.Life = life.MaxLifes;
    }
}
