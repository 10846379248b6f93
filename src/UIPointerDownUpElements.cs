using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A set of buttons that report pointer down and up with the button's index: Callback(id, true) on
/// down and Callback(id, false) on the release that follows it. Each button is a trigger image that
/// takes the pointer; Visuals holds the icons drawn on them, by the same index.
/// </summary>
public class UIPointerDownUpElements : MonoBehaviour
{
    public Image[] Triggers;
    public Image[] Visuals;

    public event Action<int, bool> Callback;

    private bool[] pressed;

    void Awake()
    {
        pressed = new bool[Triggers.Length];
        for (int i = 0; i < Triggers.Length; i++)
        {
            AddPointerEntries(i);
        }
    }

    /// <summary>
    /// Hooks pointer down and up of the trigger's object through its EventTrigger.
    /// </summary>
    void AddPointerEntries(int id)
    {
        EventTrigger eventTrigger = Triggers[id].GetComponent<EventTrigger>();
        if (!eventTrigger)
            eventTrigger = Triggers[id].gameObject.AddComponent<EventTrigger>();

        EventTrigger.Entry down = new EventTrigger.Entry();
        down.eventID = EventTriggerType.PointerDown;
        down.callback.AddListener(data => OnDown(id));
        eventTrigger.triggers.Add(down);

        EventTrigger.Entry up = new EventTrigger.Entry();
        up.eventID = EventTriggerType.PointerUp;
        up.callback.AddListener(data => OnUp(id));
        eventTrigger.triggers.Add(up);
    }

    /// <summary>
    /// A button that is not clickable takes no press.
    /// </summary>
    void OnDown(int id)
    {
        if (!Triggers[id].raycastTarget)
            return;
        pressed[id] = true;
        if (Callback != null)
            Callback(id, true);
    }

    /// <summary>
    /// A release is reported only after a press, even if the button stopped being clickable meanwhile.
    /// </summary>
    void OnUp(int id)
    {
        if (!pressed[id])
            return;
        pressed[id] = false;
        if (Callback != null)
            Callback(id, false);
    }

    public void ActiveClickable(int id, bool state)
    {
        Triggers[id].raycastTarget = state;
    }

    public void ActiveAll(bool state)
    {
        for (int i = 0; i < Triggers.Length; i++)
        {
            ShowVisual(i, state);
        }
    }

    /// <summary>
    /// Shows or hides one button.
    /// </summary>
    public void ShowVisual(int id, bool state)
    {
        if (Triggers[id].gameObject.activeSelf != state)
            Triggers[id].gameObject.SetActive(state);
    }

    public void SetTriggerSprite(int id, Sprite sprite)
    {
        Triggers[id].sprite = sprite;
    }

    public void SetColorTriggerSprite(int id, Color color)
    {
        Triggers[id].color = color;
    }

    public void SetVisualImageSprite(int id, Sprite sprite)
    {
        Visuals[id].sprite = sprite;
    }
}
