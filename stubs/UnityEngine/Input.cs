// Part of the plain stand-in of the Unity engine API: Input answers the touches, axes and keys that a
// host or a test sets with the setters marked as the stand-in's own; there is no mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] currentTouches = new Touch[0];
        static readonly Dictionary<KeyCode, int> keysDown = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch GetTouch(int index) { return currentTouches[index]; }

        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

        public static bool GetKey(KeyCode key) { return keysDown.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { int frame; return keysDown.TryGetValue(key, out frame) && frame == Time.frameCount; }

        /// <summary>No mouse here: the pointer rests at the screen's corner.</summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        // ---- the stand-in's own: what the host or a test feeds in between frames ----

        /// <summary>The stand-in's own: the touches of the frames to come.</summary>
        public static void SetTouches(params Touch[] value) { currentTouches = value ?? new Touch[0]; }

        /// <summary>The stand-in's own: an axis's value until it is set again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>The stand-in's own: presses or releases a key; GetKeyDown answers true in the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed) keysDown.Remove(key);
            else if (!keysDown.ContainsKey(key)) keysDown[key] = Time.frameCount + 1;
        }

        /// <summary>The stand-in's own: no touches, axes or keys.</summary>
        internal static void ResetInputAxes()
        {
            currentTouches = new Touch[0];
            keysDown.Clear();
            axes.Clear();
        }
    }
}
