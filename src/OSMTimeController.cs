using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

public class OSMTimeController : MonoBehaviour
{
    public event UnityAction<TimeSpan> TimedEvent;
    public event UnityAction TimerEnd;

    public static OSMTimeController I;
    private static StringBuilder sb;

    private Coroutine activeTimer;
    private YieldInstruction sec;
    public bool Stop;

    private TimeSpan ts;
    private TimeSpan tsSec = new TimeSpan(0, 0, 1);

    /// <summary>
    /// Formats only the Minutes and Seconds parts as two-digit "mm:ss", so any hours are dropped.
    /// For example, 5 min 7 s gives "05:07". The builder is emptied after each call so that it can
    /// be reused.
    /// </summary>
    public static string TimeToString(TimeSpan sp)
    {
        if (sp.Minutes > 0)
        {
            if (sp.Minutes > 9)
                sb.Append(sp.Minutes);
            else
                sb.Append("0").Append(sp.Minutes);
        }
        else
            sb.Append("00");

        sb.Append(":");

        if (sp.Seconds > 0)
        {
            if (sp.Seconds > 9)
                sb.Append(sp.Seconds);
            else
                sb.Append("0").Append(sp.Seconds);
        }
        else
            sb.Append("00");

        string s = sb.ToString();
        sb.Remove(0, sb.Length);
        return s;
    }

    // Стартовая инициализация
    void Awake()
    {
        sb = new StringBuilder();
        I = this;
        sec = new WaitForSeconds(1);
    }

    // Запуск таймера
    public void ActivateTimer(TimeSpan newTs, bool realtime)
    {
        // Stops any earlier countdown first. This also raises TimerEnd for the earlier countdown.
        DeactivateTimer();

        ts = newTs;

        if (realtime)
            activeTimer = StartCoroutine(TimePaceRealTime());
        else
            activeTimer = StartCoroutine(TimePace());
    }

    // Добавление времени к таймеру
    public void AddTimeToTimer(TimeSpan newTs)
    {
        // Only has an effect while a coroutine is still looping.
        ts += newTs;
    }

    // Деактивация таймера
    public void DeactivateTimer()
    {
        // Fires on every deactivation, including the one done by ActivateTimer.
        if (null != TimerEnd)
            TimerEnd();

        if (null != activeTimer)
            StopCoroutine(activeTimer);
    }

    // Темп работы таймера
    private IEnumerator TimePace()
    {
        while (ts.TotalSeconds > 0)
        {
            yield return sec;
            // While paused, the loop keeps waiting each second without reducing ts.
            if (Stop)
                continue;

            ts -= tsSec;

            if (null != TimedEvent)
                TimedEvent(ts);
        }

        // Reached once ts is zero or below. This raises TimerEnd and stops this coroutine's
        // handle.
        DeactivateTimer();
    }

    // Темп работы таймера не зависящий от времени
    private IEnumerator TimePaceRealTime()
    {
        float time;
        while (ts.TotalSeconds > 0)
        {
            time = Time.realtimeSinceStartup;
            YieldInstruction yi = new WaitForEndOfFrame();

            // Counts down one second of unscaled frame time, so the loop is not affected by
            // Time.timeScale.
            var timerS = 1.0f;
            while (timerS > 0)
            {
                yield return yi;
                timerS -= Time.unscaledDeltaTime;
            }

            // Skipping here throws away the real time that passed during the pause.
            if (Stop)
                continue;


            // Subtracts the real elapsed time, which can be slightly more than 1 s (for example,
            // 1.016 s) because the wait ends on a frame boundary.
            ts -= TimeSpan.FromSeconds(Time.realtimeSinceStartup - time);

            if (null != TimedEvent)
                TimedEvent(ts);
        }
        DeactivateTimer();
    }
}
