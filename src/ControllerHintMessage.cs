/*
 * Shows a hint text and hides the panel after a timeout. Registry sets the text and restarts the
 * single timer coroutine, so a newer hint replaces the older one and its countdown. When the panel
 * reports that it is inactive, the running timer is stopped.
 */
using UnityEngine;
using System.Collections;

public class ControllerHintMessage : MonoBehaviour
{
    public static ControllerHintMessage I;

    public HintPan UI;

    private Coroutine hintCoroutine;

    #region Transfer

    private class HintInfo
    {
        public string Text;
        public float Timer;

        public HintInfo (string text, float timer)
        {
            Text = text;
            Timer = timer;
        }
    }

    #endregion

    private void Awake()
    {
        I = this;
    }

    private void Start()
    {
        UI.Init();
        UI.Activity += OnActivity;
    }

    private void OnActivity(bool status)
    {
        if (!status)
        {
            if (hintCoroutine != null)
                StopCoroutine(hintCoroutine);
        }
    }

    public void Registry(string str, float timer)
    {
        if (string.IsNullOrEmpty(str))
            return;

        // A zero or negative duration falls back to 5 seconds.
        if (timer <= 0)
            timer = 5;

        if (hintCoroutine != null)
            StopCoroutine(hintCoroutine);

        hintCoroutine = StartCoroutine(HintTimer(timer));
        UI.SetText(str);
    }

    private IEnumerator HintTimer(float timer)
    {
        // Uses real time, so the countdown keeps going while the game's timeScale is paused.
        float pauseEndTime = Time.realtimeSinceStartup + timer;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return null;
        }
        UI.Active(false);
    }
}
