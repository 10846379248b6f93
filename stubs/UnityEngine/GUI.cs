// Part of the plain stand-in of the Unity engine API: the immediate-mode GUI, which draws nothing.

namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text) { }

        /// <summary>Answers the text unchanged, as no one types into it.</summary>
        public static string TextArea(Rect position, string text) { return text; }

        /// <summary>Answers the scroll position unchanged, as no one scrolls it.</summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }

        public static void EndScrollView() { }
    }
}
