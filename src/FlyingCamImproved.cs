/*
 * Moves a camera rig between poses over time. The root transform carries position and yaw, the
 * pivot child carries pitch, and the cam child sits on the pivot's local z axis at some distance.
 * A FlyFromTo or FlyFromToDist call records the current pose as the start and the target as the
 * destination. Update then advances a normalized time and eases between the two through an
 * AnimationCurve each frame. Only one flight runs at a time: a request made mid-flight is dropped,
 * though overloads differ in how they treat its speed and callback. Relocate jumps without
 * animating, and AbortFlight snaps back to the recorded start pose.
 */
using System;
using UnityEngine;
using UnityEngine.Events;


public class FlyingCamImproved : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; with several instances, the last one to wake holds it.
    /// </summary>
    public static FlyingCamImproved I;
    private Camera _cam;

    /// <summary>
    /// Single completion callback slot. It is filled only when empty, and it is cleared after it
    /// runs at a flight's end or by AbortFlight.
    /// </summary>
    private Action _onFlyCompleteAction;
    [SerializeField]
    private Transform pivot;
    [SerializeField]
    private Transform cam;
    [SerializeField]
    private AnimationCurve _curve;
    [SerializeField] private float _flySpeed = 1f;
    /// <summary>
    /// Speed restored when a flight ends or aborts, so a speed passed to an overload lasts for that
    /// one flight only.
    /// </summary>
    private float _defaultSpeed;

    private Vector3 _startPos;
    private float _startDist;
    private Vector3 _destPos;
    private float _destDist;
    private Quaternion _startRot;
    private float _startRotX;
    private float _startRotY;
    private Quaternion _destRot;
    private float _destRotX;
    private float _destRotY;

    private bool _isAnimate;
    private float _animationTime;

    public event Action OnFlyStart;
    public event Action OnFly;
    public event Action OnFlyEnd;

    private static Vector3 vRi = Vector3.right;
    private static Vector3 vUp = Vector3.up;
    private static Vector3 vFo = Vector3.forward;

    public void ChangePivot(float x, float y, float z)
    {
        Vector3 newPos;
        newPos.x = x;
        newPos.y = y;
        newPos.z = z;
        pivot.localPosition = newPos;
    }
    public void ChangeCamPos(float x, float y, float z)
    {
        Vector3 newPos;
        newPos.x = x;
        newPos.y = y;
        newPos.z = z;
        cam.localPosition = newPos;
        // Keeps the recorded start distance in step with the new camera z.
        _startDist = cam.localPosition.z;
    }
    /// <summary>
    /// The near plane is always set. The far plane changes only for a positive value, so the
    /// default -1 leaves it as it was. Needs Awake to have cached _cam first.
    /// </summary>
    public void ChangeClippingPlanes(float near, float far = -1.0f)
    {
        _cam.nearClipPlane = near;
        if (far > 0)
            _cam.farClipPlane = far;
    }

    void Awake()
    {
        I = this;
        _cam = cam.GetComponent<Camera>();
    }

    void OnEnable()
    {
        // Captures the current pose and makes the serialized speed the default that later speed
        // overrides fall back to.
        _startRotY = transform.localRotation.eulerAngles.y;
        _startRotX = pivot.localRotation.eulerAngles.x;
        _startPos = transform.localPosition;
        _startDist = cam.localPosition.z;
        _defaultSpeed = _flySpeed;
    }

    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
	{
	    DoFly();
	}

    private void DoFly()
    {
        if (!_isAnimate) return;
        // Time is normalized to 0..1, so a flight lasts 1 / _flySpeed seconds: speed 2 gives 0.5
        // s, speed 0.5 gives 2 s.
        _animationTime += Time.deltaTime*_flySpeed;
        
        if (_animationTime <= 1.0f)
        {
            // The curve reshapes linear progress into eased progress; the Lerp calls below clamp
            // their factor to 0..1.
            var animK = _curve.Evaluate(_animationTime);
            var newPos = Vector3.Lerp(_startPos, _destPos, animK);
            var newDist = Mathf.Lerp(_startDist, _destDist, animK);
            // LerpAngle takes the shorter way round, so a yaw going from 350 to 10 turns 20
            // degrees through 0 rather than 340 degrees back.
            var newRotY = Mathf.LerpAngle(_startRotY, _destRotY, animK);
            var newRotX = Mathf.LerpAngle(_startRotX, _destRotX, animK);

            transform.localPosition = newPos;
            // The camera is placed at (0, 0, distance), so any local x or y offset set by
            // ChangeCamPos is lost during a flight.
            cam.localPosition = newDist * vFo;
            // Yaw and pitch go to separate transforms, and roll is dropped.
            transform.localRotation = Quaternion.Euler(newRotY * vUp);
            pivot.localRotation = Quaternion.Euler(newRotX * vRi);
            if (OnFly != null)
                OnFly();
        }
        else
        {
            // Once time passes 1, this frame applies no pose. State is reset before the callback,
            // so the callback can start a new flight.
            _isAnimate = false;
            _animationTime = 0.0f;
            _flySpeed = _defaultSpeed;

            if (_onFlyCompleteAction != null)
            {
                // The slot is still filled while this runs, so a flight started from inside the
                // callback cannot register its own callback; the slot is cleared right after.
                _onFlyCompleteAction();
                _onFlyCompleteAction = null;
            }
            if (OnFlyEnd != null)
                OnFlyEnd();
        }
    }
    public void FlyFromTo(Transform to)
    {
        FlyFromTo(to.position, to.rotation);
    }
    public void FlyFromToDist (Transform to, float dist)
    {
        FlyFromToDist (to.position, to.rotation, dist);
    }
    public void FlyFromTo(Transform to, float speed)
    {
        // The current speed is saved as the default before the override, so the flight's end
        // restores it; during a flight the call is dropped and the default stays.
        if (!_isAnimate) _defaultSpeed = _flySpeed;
        _flySpeed = speed;
        FlyFromTo (to);
    }
    public void FlyFromToDist (Transform to, float speed, float dist)
    {
        if (!_isAnimate) _defaultSpeed = _flySpeed;
        _flySpeed = speed;
        FlyFromToDist (to, dist);
    }
    public void FlyFromTo(Transform to, Action onComplete)
    {
        // If a flight is already running and has no callback, this one attaches to the running
        // flight, because the new flight request is then dropped by FlyFromTo(Vector3,
        // Quaternion).
        if (_onFlyCompleteAction == null)
            _onFlyCompleteAction = onComplete;
        FlyFromTo(to);
    }
    public void FlyFromToDist (Transform to, float dist, Action onComplete)
    {
        if (_onFlyCompleteAction == null)
            _onFlyCompleteAction = onComplete;
        FlyFromToDist (to, dist);
    }
    public void FlyFromTo(Transform to, float speed, Action onComplete)
    {
        if (!_isAnimate) _defaultSpeed = _flySpeed;
        _flySpeed = speed;
        FlyFromTo(to, onComplete);
    }
    public void FlyFromToDist (Transform to, float speed, float dist, Action onComplete)
    {
        if (!_isAnimate) _defaultSpeed = _flySpeed;
        _flySpeed = speed;
        FlyFromToDist (to, dist, onComplete);
    }
    public void FlyFromTo(Vector3 toPos, Quaternion toRot, Action onComplete)
    {
        if (_onFlyCompleteAction == null)
            _onFlyCompleteAction = onComplete;
        FlyFromTo(toPos, toRot);
    }
    public void FlyFromToDist (Vector3 toPos, Quaternion toRot, float dist, Action onComplete)
    {
        if (_onFlyCompleteAction == null)
            _onFlyCompleteAction = onComplete;
        FlyFromToDist (toPos, toRot, dist);

    }
    public void FlyFromTo(Vector3 toPos, Quaternion toRot, float speed, Action onComplete)
    {
        if (!_isAnimate) _defaultSpeed = _flySpeed;
        _flySpeed = speed;
        FlyFromTo(toPos, toRot, onComplete);
    }
    public void FlyFromToDist (Vector3 toPos, Quaternion toRot, float speed, float dist, Action onComplete)
    {
        if (!_isAnimate) _defaultSpeed = _flySpeed;
        _flySpeed = speed;
        FlyFromToDist (toPos, toRot, dist, onComplete);
    }
    public void FlyFromTo(Vector3 toPos, Quaternion toRot, float speed)
    {
        if (!_isAnimate) _defaultSpeed = _flySpeed;
        _flySpeed = speed;
        FlyFromTo(toPos, toRot);
    }
    public void FlyFromToDist (Vector3 toPos, Quaternion toRot, float speed, float dist)
    {
        if (!_isAnimate) _defaultSpeed = _flySpeed;
        _flySpeed = speed;
        FlyFromToDist (toPos, toRot, dist);
    }
    public void FlyFromTo(Vector3 toPos, Quaternion toRot)
    {
        // A mid-flight request is ignored, and the speed is put back to the default, undoing the
        // override set by the calling overload.
        if (_isAnimate) { _flySpeed = _defaultSpeed; return; }
        _startPos = transform.localPosition;
        _startDist = cam.localPosition.z;
        // Start angles come from eulerAngles, which lie in 0..360; LerpAngle copes with the wrap,
        // so a pitch of -10 reads as 350.
        _startRotY = transform.localRotation.eulerAngles.y;
        _startRotX = pivot.localRotation.eulerAngles.x;

        _destPos = toPos;
        // The distance is kept, so the camera stays at its current z.
        _destDist = _startDist;
        _destRotY = toRot.eulerAngles.y;
        _destRotX = toRot.eulerAngles.x;

        if (OnFlyStart != null)
            OnFlyStart();
        _isAnimate = true;
    }
    public void FlyFromToDist (Vector3 toPos, Quaternion toRot, float dist)
    {
        if (_isAnimate) { _flySpeed = _defaultSpeed; return; }
        _startPos = transform.localPosition;
        _startDist = cam.localPosition.z;
        _startRotY = transform.localRotation.eulerAngles.y;
        _startRotX = pivot.localRotation.eulerAngles.x;

        _destPos = toPos;
        _destDist = dist;
        _destRotY = toRot.eulerAngles.y;
        _destRotX = toRot.eulerAngles.x;
        
        if (OnFlyStart != null)
            OnFlyStart();
        _isAnimate = true;
    }
    public float FlySpeed
    {
        get { return _flySpeed; }
        // Setting the property also changes the default, so the new speed outlives the current
        // flight, unlike a speed passed to an overload.
        set
        {
            _flySpeed = value;
            _defaultSpeed = _flySpeed;
        }
    }

    public void AbortFlight()
    {
        // Does nothing when no flight is running.
        if (!_isAnimate) return;
        _isAnimate = false;
        _animationTime = 0.0f;
        _flySpeed = _defaultSpeed;
        // The callback is discarded without running, and OnFlyEnd is not raised.
        _onFlyCompleteAction = null;
        // The pose returns to the start values, but the camera distance stays where the flight had
        // taken it.
        transform.localPosition = _startPos;
        transform.localRotation = Quaternion.Euler(_startRotY * vUp);
        pivot.localRotation = Quaternion.Euler(_startRotX * vRi);
    }
    public void Relocate(Vector3 toPos, Quaternion toRot)
    {
        // Sets world position, while flights work in local position. A running flight is not
        // stopped and overwrites this pose on its next frame.
        transform.position = toPos;
        transform.localRotation = Quaternion.Euler(toRot.eulerAngles.y * vUp);
        pivot.localRotation = Quaternion.Euler(toRot.eulerAngles.x * vRi);
    }

    public void Relocate(Vector3 toPos, Quaternion toRot, float dist)
    {
        Relocate(toPos, toRot);
        // The camera goes to (0, 0, dist) on the pivot.
        cam.localPosition = dist * vFo;
    }

    public void Relocate(Transform to)
    {
        Relocate(to.position, to.rotation);
    }

    public void Relocate(Transform to, float dist)
    {
        Relocate(to.position, to.rotation);
        cam.localPosition = dist * vFo;
    }
}
