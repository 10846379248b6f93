/*
 * Runs the sniper scope. Weapon-control events open and close rifle mode, and the aim button
 * toggles between On and Aim. The State setter switches cameras, crosshairs and this component's
 * own Update to match. While aiming, Update turns touch drags inside a screen region into player
 * yaw and scope-camera pitch, divided by dpi and Zoom. ChangeZoom, driven by SniperRifleUI's
 * slider, narrows the scope camera's field of view and recomputes Zoom. OnChangeState tells
 * listeners, such as SniperRifleUI, about each change of state.
 */
using UnityEngine;
using UnityEngine.Events;

public sealed class SniperRifleControl: MonoBehaviour
{
    public enum SniperControlState
    {
        Off = 0,
        On = 1,
        Aim = 2
    }

    private SniperControlState state;

    /// <summary>
    /// Assigning the current value does nothing and raises no event. Only Aim enables the
    /// component, so Update runs only while aiming. Off also ends any drag in progress, which On
    /// leaves as it was.
    /// </summary>
    public SniperControlState State
    {
        get { return this.state; }
        set
        {
            if (this.state != value)
            {
                this.state = value;
                switch (this.state)
                {
                    case SniperControlState.Off:
                        this.enabled = false;
                        ViewAim(false);
                        this.isRotate = false;
                        break;

                    case SniperControlState.On:
                        this.enabled = false;
                        ViewAim(false);
                        break;

                    case SniperControlState.Aim:
                        this.enabled = true;
                        ViewAim(true);
                        break;
                }

                if (OnChangeState != null)
                    OnChangeState(this.state);
            }
        }
    }
    public Camera MainCamera;
    public Camera FirstCamera;
    private Transform FirstCameraTransform = null;
    public FreeLookCam LookCam;
    public CrshPlayer Crosshair;
    public TargetCrosshair TargetCrosshair;

    public SniperRifleUI SniperRifleUI;

    #region Rotation

    /// <summary>
    /// Target turn in degrees for one inch of drag at Zoom 1, since the pixel delta is divided by
    /// dpi below.
    /// </summary>
    const float K = 180.0f;

    bool isRotate = false;

    Vector2 motionPoint;
    Vector2 m_PreviousPos;
    Vector2 scaleRatio;
    Vector2 pointerPos;

    Vector3 oldEulers;
    Vector3 newEulers;
    Vector3 oldEulersCamera;
    Vector3 newEulersCamera;
    #endregion

    float screenLeft;//сенсорная левая граница
    float screenRight;//сенсорная правая граница
    float screenHeight;//сенсорная верхняя граница

    #region Zoom

    public float MaxZoom = 60f;
    public float MinZoom = 20f;

    public float Zoom = 1f;
    #endregion

    public float MaxAngle = +60f;
    public float MinAngle = -45f;

    public UnityAction<SniperControlState> OnChangeState;

    void Awake()
    {
        this.FirstCameraTransform = this.FirstCamera.transform;
        // The look region is computed once here. On a 1000×500 screen it spans x from 100 to 800
        // and y from 75 up.
        float width = Screen.width;
        float height = Screen.height;
        this.screenLeft = width * 0.1f;//10%;
        this.screenRight = width * 0.8f;//80%
        this.screenHeight = height * 0.15f;//15%;

        this.scaleRatio.x = this.scaleRatio.y = Screen.dpi;
    }

    void OnClickModeButton()
    {
        // From Off this goes to On, not Aim, so the first press after Off shows no scope.
        this.State = this.state == SniperControlState.On ? SniperControlState.Aim : SniperControlState.On;
    }

    void Start()
    {
        this.SniperRifleUI.Init(this);
        ChWeapCtrlN.Instance.SniperRifleOn += OpenRifleMode;
        ChWeapCtrlN.Instance.SniperRifleOff += CloseRifleMode;
        UserInterfaceCallback.ClickAim += OnClickModeButton;
        // state starts at Off, so the setter does nothing; the component is switched off here.
        this.State = SniperControlState.Off;
        this.enabled = false;
    }

    void Update()
    {
        // The first touch inside the look region drives rotation. When no touch is inside the
        // region, or there are no touches at all, the drag ends and positions stay as they were.
        int count = Input.touchCount;
        if (count > 0)
        {
            bool isSuccess = false;
            for (int i = 0; i < count; i++)
            {
                Vector3 pos = Input.touches[i].position;
                if (pos.x <= screenRight && pos.x >= screenLeft && pos.y >= screenHeight)
                {
                    this.pointerPos = pos;

                    if (!this.isRotate)
                    {
                        this.isRotate = true;
                        m_PreviousPos = pointerPos;
                    }
                    isSuccess = true;
                    break;
                }
            }

            if (!isSuccess)
                this.isRotate = false;
        }
        else
            this.isRotate = false;

        // Target turn in degrees. For example, a 100-pixel drag at 200 dpi and Zoom 1 gives
        // 180*100/200 = 90; at Zoom 4 it gives 22.5.
        motionPoint.x = ((K * (pointerPos.x - m_PreviousPos.x)) / (scaleRatio.x * Zoom));
        motionPoint.y = ((K * (pointerPos.y - m_PreviousPos.y)) / (scaleRatio.y * Zoom));

        // Moves of one degree or less (squared length up to 1) are skipped and m_PreviousPos is
        // kept, so small drags accumulate until they pass the threshold.
        if (motionPoint.sqrMagnitude > 1f)
        {
            float relativeMotionX = Mathf.Abs(motionPoint.x);
            float relativeMotionY = Mathf.Abs(motionPoint.y);
            m_PreviousPos = pointerPos;

            float newValueX = this.oldEulers.y + motionPoint.x;
            // The yaw steps toward the target by a fraction of |motion| times the frame time, so
            // larger drags close more of the gap per frame. LerpAngle clamps that fraction at 1.
            this.newEulers.y = Mathf.LerpAngle(this.oldEulers.y, newValueX, relativeMotionX * TmngrScr.TimeDeltaTime);
            this.oldEulers.y = this.newEulers.y;
            // Only y has changed here; x and z keep what ViewAim read from the player when aiming
            // began.
            PlScrN.Info.TF.localEulerAngles = this.oldEulers;

            float newValueY = oldEulersCamera.x - motionPoint.y;
            // A target pitch outside the open range MinAngle..MaxAngle (-45 to 60 by default) is
            // dropped for this frame, not clamped. Dragging up lowers x, which tilts the camera
            // up.
            if (newValueY > MinAngle && newValueY < MaxAngle)
            {
                this.newEulersCamera.x = Mathf.LerpAngle(this.oldEulersCamera.x, newValueY, relativeMotionY * TmngrScr.TimeDeltaTime);
                this.oldEulersCamera.x = this.newEulersCamera.x;
                this.FirstCameraTransform.localEulerAngles = this.oldEulersCamera;
            }
        }
    }

    /// <summary>
    /// delta is a change of slider value. With MaxZoom 60 and MinZoom 20, a delta of 0.5 narrows
    /// the field of view by 20 degrees, clamped to 20..60.
    /// </summary>
    public void ChangeZoom(float delta)
    {
        delta = -delta * (MaxZoom - MinZoom);

        this.FirstCamera.fieldOfView = Mathf.Clamp(this.FirstCamera.fieldOfView + delta, MinZoom, MaxZoom);

        // Zoom is 1 + (60 - fov) / 20 with the defaults: fov 60 gives 1, fov 40 gives 2, fov 20
        // gives 3.
        Zoom = 1f + (MaxZoom - this.FirstCamera.fieldOfView) / MinZoom;
    }

    void OpenRifleMode()
    {
        // Pitch resets to level and the field of view to its widest, where Zoom 1 matches the
        // formula in ChangeZoom.
        this.oldEulersCamera = this.newEulersCamera = TransEx.V3Zero;
        this.FirstCameraTransform.localEulerAngles = this.oldEulersCamera;
        this.FirstCamera.fieldOfView = MaxZoom;
        this.Zoom = 1f;
        this.State = SniperControlState.On;
    }

    void CloseRifleMode()
    {
        // Going to Off makes SniperRifleUI set its slider to 0. The slider's listener then calls
        // ChangeZoom with a negative delta, which the clamp keeps at MaxZoom.
        this.FirstCamera.fieldOfView = MaxZoom;
        this.Zoom = 1f;
        this.State = SniperControlState.Off;
    }

    void ViewAim(bool active)
    {
        if (active)
        {
            // Entering Aim captures the player's current angles, so yaw steps start from where the
            // player already faces.
            this.newEulers = this.oldEulers = PlScrN.Info.TF.localEulerAngles;
        }
        // The argument is inverted: true restores the main camera and crosshairs, false shows only
        // the scope camera.
        OffViewAim(!active);
        this.Crosshair.DisableTarget();
    }

    void OffViewAim(bool isEnabled)
    {
        this.MainCamera.enabled = isEnabled;
        this.FirstCamera.enabled = !isEnabled;
        this.LookCam.enabled = isEnabled;
        this.Crosshair.enabled = isEnabled;
        this.TargetCrosshair.enabled = isEnabled;
    }
}
