using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Screen area that turns a finger's sliding into look input. One of its TouchAreas (by ID) takes
/// touches at a time. While a finger slides, PublicMotionPoint is its shift in this frame, in
/// twentieths of the screen width; the swipe is measured from where the finger went down.
/// </summary>
public class TouchPad : MonoBehaviour
{
    public static TouchPad I;

    public TouchArea[] TouchAreas;

    public event Action StartTouch;
    public event Action EndTouch;

    [HideInInspector]
    public Vector2 PublicMotionPoint;

    private bool isActive = true;
    private int currentArea;
    private bool dragging;
    private int pointerId;
    private Vector2 startPoint;
    private Vector2 prevPoint;

    public bool GetDragging
    {
        get { return dragging; }
    }

    private void Awake()
    {
        // The first pad made is the look pad of the game panel; the cover-combat pads are made
        // inactive and only later switched on.
        if (I == null)
            I = this;
        if (TouchAreas == null || TouchAreas.Length == 0)
            TouchAreas = GetComponentsInChildren<TouchArea>();
    }

    private void OnEnable()
    {
        for (int i = 0; i < TouchAreas.Length; i++)
        {
            TouchAreas[i].PointerDown += OnPointerDown;
            TouchAreas[i].PointerUp += OnPointerUp;
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < TouchAreas.Length; i++)
        {
            TouchAreas[i].PointerDown -= OnPointerDown;
            TouchAreas[i].PointerUp -= OnPointerUp;
        }
        dragging = false;
        PublicMotionPoint = Vector2.zero;
    }

    /// <summary>
    /// Off, no area takes touches and a running touch is dropped.
    /// </summary>
    public void Active(bool state)
    {
        isActive = state;
        if (!state)
        {
            dragging = false;
            PublicMotionPoint = Vector2.zero;
        }
        ShowAreas();
    }

    /// <summary>
    /// Only the area with this ID takes touches (0 on foot, 1 in a car).
    /// </summary>
    public void ChangeTouchArea(int id)
    {
        currentArea = id;
        ShowAreas();
    }

    /// <summary>
    /// 0 while the horizontal swipe of the current touch is shorter than threshold tenths of the
    /// screen width, else 1 for a swipe to the right and 2 for one to the left.
    /// </summary>
    public int CheckRelativeSwipeLength(float threshold)
    {
        if (!dragging)
            return 0;
        float swipe = prevPoint.x - startPoint.x;
        if (Mathf.Abs(swipe) < threshold * Screen.width * 0.1f)
            return 0;
        return swipe > 0f ? 1 : 2;
    }

    /// <summary>
    /// Where the finger was last seen, in screen pixels.
    /// </summary>
    public Vector2 GetPrevPoint()
    {
        return prevPoint;
    }

    /// <summary>
    /// Starts the swipe over from where the finger is now.
    /// </summary>
    public void SetDefault()
    {
        startPoint = prevPoint;
        PublicMotionPoint = Vector2.zero;
    }

    private void ShowAreas()
    {
        for (int i = 0; i < TouchAreas.Length; i++)
            TouchAreas[i].Active(isActive && TouchAreas[i].ID == currentArea);
    }

    private void OnPointerDown(PointerEventData data)
    {
        if (!isActive || dragging)
            return;
        dragging = true;
        pointerId = data.pointerId;
        startPoint = prevPoint = data.position;
        PublicMotionPoint = Vector2.zero;
        if (StartTouch != null)
            StartTouch();
    }

    private void OnPointerUp(PointerEventData data)
    {
        if (!dragging || data.pointerId != pointerId)
            return;
        PublicMotionPoint = (data.position - prevPoint) / (Screen.width * 0.05f);
        prevPoint = data.position;
        if (EndTouch != null)
            EndTouch();
        dragging = false;
        PublicMotionPoint = Vector2.zero;
    }

    private void Update()
    {
        if (!dragging)
            return;
        Vector2 point = prevPoint;
        if (pointerId < 0)
        {
            point = Input.mousePosition;
        }
        else
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == pointerId)
                {
                    point = touch.position;
                    break;
                }
            }
        }
        PublicMotionPoint = (point - prevPoint) / (Screen.width * 0.05f);
        prevPoint = point;
    }
}
