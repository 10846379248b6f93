using UnityEngine;

/// <summary>
/// The time manager: the game's time scale, pause, and the time values the scripts read.
/// </summary>
public static class TmngrScr
{
    static float scaleTime = 1f;

    /// <summary>
    /// Sets the time scale at once and keeps it as the one a pause returns to.
    /// </summary>
    public static void SetScaleTime(float scale)
    {
        scaleTime = scale;
        Time.timeScale = scale;
    }

    /// <summary>
    /// A pause stops time; leaving it restores the last scale set.
    /// </summary>
    public static void Pause(bool state)
    {
        Time.timeScale = state ? 0f : scaleTime;
    }

    /// <summary>
    /// Frames per second of the last frame, in real time.
    /// </summary>
    public static int FPS
    {
        get { return Time.unscaledDeltaTime > 0f ? Mathf.RoundToInt(1f / Time.unscaledDeltaTime) : 0; }
    }

    public static float TimeDeltaTime { get { return Time.deltaTime; } }
    public static float TimeFixedDeltaTime { get { return Time.fixedDeltaTime; } }
    public static float TimeScaleTime { get { return Time.timeScale; } }
    public static float TimeTime { get { return Time.time; } }
    public static float TimeUnscaleTime { get { return Time.unscaledTime; } }
}
