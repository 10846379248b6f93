// Part of the plain stand-in of the Unity engine API: Input answers the touches, axes, keys and mouse
// buttons that a host or a test sets with the setters marked as the stand-in's own.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] currentTouches = new Touch[0];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<KeyCode, int> keysDown = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> keysUp = new Dictionary<KeyCode, int>();
        static readonly Dictionary<int, int> buttonsDown = new Dictionary<int, int>();
        static readonly Dictionary<int, int> buttonsUp = new Dictionary<int, int>();

        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch GetTouch(int index) { return currentTouches[index]; }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetKey(KeyCode key) { return keysDown.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { int frame; return keysDown.TryGetValue(key, out frame) && frame == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { int frame; return keysUp.TryGetValue(key, out frame) && frame == Time.frameCount; }

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return buttonsDown.ContainsKey(button); }
        public static bool GetMouseButtonDown(int button) { int frame; return buttonsDown.TryGetValue(button, out frame) && frame == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { int frame; return buttonsUp.TryGetValue(button, out frame) && frame == Time.frameCount; }

        // ---- the stand-in's own: what the host or a test feeds in between frames ----

        /// <summary>The stand-in's own: the touches of the frames to come.</summary>
        public static void SetTouches(params Touch[] value) { currentTouches = value ?? new Touch[0]; }

        /// <summary>The stand-in's own: an axis value, e.g. "Horizontal" or "Vertical".</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>The stand-in's own: presses or releases a key; GetKeyDown/GetKeyUp answer true in the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed) { Press(keysDown, keysUp, key, pressed); }

        /// <summary>The stand-in's own: presses or releases a mouse button; Down/Up answer true in the next frame.</summary>
        public static void SetMouseButton(int button, bool pressed) { Press(buttonsDown, buttonsUp, button, pressed); }

        /// <summary>The stand-in's own.</summary>
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        /// <summary>The stand-in's own: no touches, axes, keys or buttons.</summary>
        public static void ResetInputAxes()
        {
            currentTouches = new Touch[0];
            axes.Clear(); keysDown.Clear(); keysUp.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
        }

        static void Press<T>(Dictionary<T, int> down, Dictionary<T, int> up, T key, bool pressed)
        {
            if (pressed == down.ContainsKey(key)) return;
            if (pressed) { down[key] = Time.frameCount + 1; up.Remove(key); }
            else { down.Remove(key); up[key] = Time.frameCount + 1; }
        }
    }
}
