/*
 * Scope zoom panel. Init subscribes it to the control's state changes and to its slider. It is
 * visible only in Aim, and slider moves are passed as deltas to ChangeZoom, with the resulting
 * Zoom shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SniperRifleUI: MonoBehaviour
{
    #region UI
    [Header("UI:")]
    public Slider ZoomRifleSlider;
    public Text ZoomText;
    #endregion

    float prevValue;
    SniperRifleControl Control;

    void OnChangeState(SniperRifleControl.SniperControlState state)
    {
        this.gameObject.SetActive(state == SniperRifleControl.SniperControlState.Aim);

        if (state == SniperRifleControl.SniperControlState.Off)
            ZoomRifleSlider.value = 0f;
    }

    public void Init(SniperRifleControl control)
    {
        Control = control;
        Control.OnChangeState += OnChangeState;
        ZoomRifleSlider.onValueChanged.AddListener(SliderUpdate);
        ZoomText.text = "1.0";
    }

    void SliderUpdate(float value)
    {
        // prevValue starts at 0. For example, moving the slider 0 → 0.3 → 0.1 sends +0.3, then
        // -0.2.
        float deltaZoom = value - prevValue;
        prevValue = value;
        this.Control.ChangeZoom(deltaZoom);
        this.ZoomText.text = this.Control.Zoom.ToString("0.0");
    }
}
