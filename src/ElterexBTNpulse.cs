/*
 * Pulses the scale of the btnPlus image until a button in Buttons is released. It then pauses the
 * pulse for 240 seconds before resuming.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElterexBTNpulse : MonoBehaviour
{
    public Transform btnPlus;
    public UIPointerDownUpElements Buttons;

    private Image spCol;

    public Color[] clrs;
    private bool pulseOn;
    public float maxScale = 1.75f;
    public float minScale = 1.75f;

    void Start()
    {
        pulseOn = true;
    }

    private void Awake()
    {
        Buttons.Callback += OnClickButtons;
        spCol = btnPlus.gameObject.GetComponent<Image>();
    }

    private void Update()
    {
        if (!pulseOn)
            return;

        Pulse();
    }

    private void OnClickButtons(int id, bool status)
    {
        if(!status)
        RepeatPulse();
    }

    void Pulse()
    {
        // The scale runs between minScale and minScale + 0.75, and at 0.4 per second each sweep
        // takes 1.875 s.
        float s = minScale + Mathf.PingPong(Time.time * 0.4f, 0.75f);
        btnPlus.localScale = new Vector3(s, s, s);
    }

    public void RepeatPulse()
    {
        pulseOn = false;
        // Clearing the pending timer makes each release restart the full 240-second wait.
        CancelInvoke();
        Invoke("TimerLaunght", 240f);
    }

    void TimerLaunght()
    {
        pulseOn = true;
    }
}
