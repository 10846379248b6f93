// Part of the plain stand-in of the Unity engine API: small enums, with Unity's values.
using System;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        BackQuote = 96,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public enum Space { World = 0, Self = 1 }

    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3, Canceled = 4 }

    [Flags]
    public enum HideFlags { HideAndDontSave = 61 }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public enum SystemLanguage { English = 10, Russian = 30 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public enum ScreenOrientation { LandscapeLeft = 3 }

    public enum RenderTextureFormat { ARGB32 = 0 }

    public enum RenderTextureReadWrite { Default = 0 }
}

namespace UnityEngine.Rendering
{
    /// <summary>The namespace the game opens; nothing names this type.</summary>
    public enum ShadowCastingMode { Off = 0, On = 1 }
}
