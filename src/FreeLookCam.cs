/*
 * Runs a third-person camera rig that follows whatever transform the player currently controls.
 * The root turns for yaw, the first child pivot turns for pitch, and the child camera is pushed
 * back along a local offset. Each LateUpdate moves the root onto the target and turns it according
 * to CurrentState. The turn uses touch-pad drag, the car's heading and motion, or LookAtDirection.
 * It then applies pitch and any camera shake. SetMode switches states and sets the touch pad's
 * area and whether it is active.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class FreeLookCam : MonoBehaviour, ICameraManageable
{
    public Vector3 pivotPos = new Vector3(0, 1.5f, 0);
    public Vector3 camPos = new Vector3(0, 0, -6);
    public Vector3 pivotRot = new Vector3(15f, 0, 0);
    [HideInInspector]
    public Transform thisTrans;
    [HideInInspector]
    public Vector3 LookAtDirection;
    [SerializeField]
    private TouchPad TPad;
    private Transform pivotTrans;
    private Quaternion pivotQua;
    [HideInInspector]
    public Transform camTrans;
    public bool UseX;
    public bool UseRotation = true;
    public bool Smooth = true;
    public CameraState PrevState = CameraState.HANDLE;
    public CameraState CurrentState = CameraState.HANDLE;

    [SerializeField]
    private float m_TurnSmoothing = 0.1f;               // How much smoothing to apply to the turn input, to reduce mouse-turn jerkiness
    [SerializeField]
    private float m_TiltMax = 60f;                      // The maximum value of the x axis rotation of the pivot.
    [SerializeField]
    private float m_TiltMin = -15f;                     // The minimum value of the x axis rotation of the pivot.
    [SerializeField]
    [Range(0f, 180f)]
    private float m_TurnSpeed = 45f;   // How fast the rig will rotate from user input.
    private Vector3 new_PivotEulers;
    private Vector3 new_ThisEulers;

    private Vector3 currentCamPos;
    private Vector3 camOriginalPos;
    private Quaternion old_qua;

    [HideInInspector]
    public Camera cam;

    private float shakeDuration;
    private float shakeAmount = 0.2f;

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened rig.
    /// </summary>
    public static FreeLookCam I;
    void Awake()
    {
        I = this;
        pivotQua = Quaternion.Euler(pivotRot);
        thisTrans = transform;
        // The pivot must be the first child, and the camera is found among the children.
        pivotTrans = thisTrans.GetChild(0);
        new_ThisEulers = thisTrans.localEulerAngles;
        cam = GetComponentInChildren<Camera>();
        camTrans = cam.transform;
        camOriginalPos = camTrans.localPosition;
        currentCamPos = camOriginalPos;
        // CurrentState already equals itself here, so this call returns at once and does none of
        // the HANDLE setup.
        SetMode(CurrentState);
    }
    void OnEnable()
    {
        // Records the pivot's angles before resetting it, so the pitch that UseX adjusts starts
        // from the previous rotation.
        new_PivotEulers = pivotTrans.localEulerAngles;
        pivotTrans.localRotation = pivotQua;
    }
    public void SetMode(CameraState newState)
    {
        if (CurrentState == newState)
            return;
        // Only leaving FixedDirection has an exit action, which turns the touch pad back on.
        switch (CurrentState)
        {
            case CameraState.AUTO:
                break;
            case CameraState.HANDLE:
                break;
            case CameraState.AUTO_CAR:
                break;
            case CameraState.LOCK:
                break;
            case CameraState.FixedDirection:
                TPad.Active(true);
                break;
            case CameraState.FixedDirection_HANDLE:
                break;
        }
        switch (newState)
        {
            case CameraState.AUTO:
                break;
            case CameraState.HANDLE:
                TPad.ChangeTouchArea(0);
                PositionCameraToChar();
                break;
            case CameraState.FixedDirection_HANDLE:
                TPad.ChangeTouchArea(1);
                break;
            case CameraState.AUTO_CAR:
                TPad.ChangeTouchArea(1);
                break;
            case CameraState.LOCK:
                break;
            case CameraState.FixedDirection:
                TPad.Active(false);
                break;
        }
        // This final call sets the touch pad's active state whatever the cases above did, so it is
        // off only in FixedDirection.
        TPad.Active(newState != CameraState.FixedDirection);
        PrevState = CurrentState;
        CurrentState = newState;
    }
    public void PositionCameraToCar(Vector3 size)
    {
        // The offsets scale with the car's size; for example, size (2, 1.5, 4) gives a pivot
        // height of 1 and a camera z of -8.
        pivotTrans.localPosition = new Vector3(0, size.y - 0.5f, 0);
        currentCamPos = new Vector3(0, 0, -6 - size.z * 0.5f);
        camTrans.localPosition = currentCamPos;
        pivotTrans.localRotation = pivotQua;
    }
    public void PositionCameraToChar()
    {
        // Starts the yaw target from the rig's current world yaw, so HANDLE turning continues from
        // where it faces.
        new_ThisEulers.y = thisTrans.eulerAngles.y;
        camTrans.localPosition = camOriginalPos;
        pivotTrans.localPosition = pivotPos;
        currentCamPos = camOriginalPos;
        pivotTrans.localRotation = pivotQua;
    }

    void LateUpdate()
    {
        var deltaTime = TmngrScr.TimeDeltaTime;
        //ControlCar
        Transform trans = PlScrN.CurrentObjectPlayerControl;
        // Follows the target's position exactly each frame, with no smoothing.
        thisTrans.position = trans.position;

        Vector2 pPosition = TPad.PublicMotionPoint;
        old_qua = thisTrans.localRotation;

        float carYaw;
        // Fraction of the way to move toward the target rotation each frame; for example, 0.016 s
        // × 0.1 = 0.0016. Above 1, or with Smooth off, the rig snaps to the target.
        var turnLerp = deltaTime * m_TurnSmoothing;
        switch (CurrentState)
        {
            case CameraState.AUTO:
                Quaternion car = trans.rotation;
                thisTrans.localRotation = Smooth ? turnLerp <= 1 ? Quaternion.Lerp(old_qua, car, turnLerp) : car : car;
                new_ThisEulers = car.eulerAngles;
                break;
            case CameraState.HANDLE:
                // The horizontal touch motion times the turn speed adds to the yaw, which is
                // wrapped once into 0–360; for example, 350 + 20 = 370 becomes 10.
                new_ThisEulers.y += pPosition.x * m_TurnSpeed;
                if (new_ThisEulers.y > 360)
                {
                    new_ThisEulers.y -= 360;
                }
                else if (new_ThisEulers.y < 0)
                    new_ThisEulers.y += 360;

                thisTrans.localRotation = Smooth ? turnLerp <= 1 ?
                    Quaternion.Lerp(old_qua, Quaternion.Euler(new_ThisEulers), turnLerp) : Quaternion.Euler(new_ThisEulers) :
                    Quaternion.Euler(new_ThisEulers);
                break;
            case CameraState.AUTO_CAR:
                if (TPad.GetDragging)
                {
                    new_ThisEulers.y += pPosition.x * m_TurnSpeed;

                    if (new_ThisEulers.y > 360)
                    {
                        new_ThisEulers.y -= 360;
                    }
                    else if (new_ThisEulers.y < 0)
                        new_ThisEulers.y += 360;
                }
                else
                {
                    Rigidbody rb = trans.GetComponent<Rigidbody>();
                    carYaw = trans.localEulerAngles.y;
                    // The velocity in the car's local space; z below -3.333 means it is moving
                    // backward that fast, so the camera turns 180° to look along the reverse
                    // travel.
                    Vector3 dir = PlScrN.CurrentObjectPlayerControl.InverseTransformDirection(rb.velocity);
                    new_ThisEulers.y = dir.z < -3.333f ? carYaw + 180 : carYaw;
                }
                thisTrans.localRotation = Smooth ? turnLerp <= 1 ?
                    Quaternion.Lerp(old_qua, Quaternion.Euler(new_ThisEulers), turnLerp) : Quaternion.Euler(new_ThisEulers) :
                    Quaternion.Euler(new_ThisEulers);
                break;
            case CameraState.LOCK:
                break;
            case CameraState.FixedDirection:
                thisTrans.localRotation = Smooth ? turnLerp <= 1 ?
                    Quaternion.Lerp(old_qua, Quaternion.LookRotation(LookAtDirection), turnLerp) : Quaternion.LookRotation(LookAtDirection) :
                    Quaternion.LookRotation(LookAtDirection);
                break;
            case CameraState.FixedDirection_HANDLE:
                if (TPad.GetDragging)
                {
                    new_ThisEulers.y += pPosition.x * m_TurnSpeed;

                    if (new_ThisEulers.y > 360)
                    {
                        new_ThisEulers.y -= 360;
                    }
                    else if (new_ThisEulers.y < 0)
                        new_ThisEulers.y += 360;

                    thisTrans.localRotation = Smooth ? turnLerp <= 1 ?
                        Quaternion.Lerp(old_qua, Quaternion.Euler(new_ThisEulers), turnLerp) : Quaternion.Euler(new_ThisEulers) :
                        Quaternion.Euler(new_ThisEulers);
                }
                else
                {
                    // A squared length under 0.01, meaning a length under 0.1, is treated as no
                    // direction, and the rig's current forward is used.
                    if (LookAtDirection.x * LookAtDirection.x + LookAtDirection.y * LookAtDirection.y + LookAtDirection.z * LookAtDirection.z < 0.01f)
                    {
                        LookAtDirection = thisTrans.forward;
                    }
                    var qua = Quaternion.LookRotation(LookAtDirection);

                    // Stores the angles so that dragging picks up from this heading.
                    new_ThisEulers = qua.eulerAngles;
                    thisTrans.localRotation = Smooth ? turnLerp <= 1 ?
                        Quaternion.Lerp(old_qua, qua, turnLerp) : qua :
                        qua;
                }
                break;
        }
        if (UseX)
        {
            // The lower clamp bound is -m_TiltMin, so the defaults keep pitch between 15 and 60
            // degrees.
            new_PivotEulers.x = Mathf.Clamp(new_PivotEulers.x - pPosition.y * m_TurnSpeed, -m_TiltMin, m_TiltMax);
            pivotTrans.localEulerAngles = new_PivotEulers;
        }

        // Shake time counts down only while TmngrScr.TimeScaleTime is positive. Until then the
        // last shaken position stays, and each frame the camera moves to a random point within
        // shakeAmount of its offset.
        if (shakeDuration > 0f)
        {
            if (TmngrScr.TimeScaleTime > 0f)
            {
                shakeDuration -= deltaTime;
                camTrans.localPosition = currentCamPos + (shakeAmount * UnityEngine.Random.onUnitSphere);
            }
        }
        else camTrans.localPosition = currentCamPos;
    }

    /// <summary>
    /// Enabling the script and the camera together brings back both rendering and the LateUpdate
    /// following.
    /// </summary>
    public void TurnOn()
    {
        enabled = true;
        cam.enabled = true;
    }

    public void TurnOff()
    {
        enabled = false;
        cam.enabled = false;
    }

    /// <summary>
    /// Replaces any shake already running rather than adding to it.
    /// </summary>
    public void ShakeIt(float time, float amount = 0.2f)
    {
        shakeAmount = amount;
        shakeDuration = time;
    }
}
