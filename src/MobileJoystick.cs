using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen joystick. The stick's centre is where the finger went down; PublicMotion is the
/// finger's offset from it divided by Radius, at most 1 long, and zero while nothing presses.
/// </summary>
public class MobileJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public static MobileJoystick I;

    /// <summary>
    /// Offset in pixels that gives full motion.
    /// </summary>
    public float Radius = 100f;

    [HideInInspector]
    public Vector2 PublicMotion;

    private Vector2 center;
    private int pointerId;
    private bool pressed;

    private void Awake()
    {
        I = this;
    }

    private void OnDisable()
    {
        Release();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (pressed)
            return;
        pressed = true;
        pointerId = data.pointerId;
        center = data.position;
        PublicMotion = Vector2.zero;
    }

    public void OnDrag(PointerEventData data)
    {
        if (!pressed || data.pointerId != pointerId)
            return;
        Vector2 motion = (data.position - center) / Radius;
        float length = motion.magnitude;
        PublicMotion = length > 1f ? motion / length : motion;
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (pressed && data.pointerId == pointerId)
            Release();
    }

    private void Release()
    {
        pressed = false;
        PublicMotion = Vector2.zero;
    }
}
