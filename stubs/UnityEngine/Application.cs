// Part of the plain stand-in of the Unity engine API: Application, Screen and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised on the thread that logged.</summary>
        public static event LogCallback logMessageReceivedThreaded;

        static string persistentPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");

        /// <summary>The folder for saved data. The setter is the stand-in's own: a host or a test points it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(persistentPath); return persistentPath; }
            set { persistentPath = value; }
        }

        /// <summary>The game's data folder (an editor's Assets folder).</summary>
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets").Replace('\\', '/'); } }

        public static string productName { get { return "Game"; } }

        public static bool isPlaying { get { return true; } }

        /// <summary>Reachable by default; the setter is the stand-in's own.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>English by default; the setter is the stand-in's own.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>The stand-in's own: every URL that OpenURL was asked to open, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url) { OpenedURLs.Add(url); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var threaded = logMessageReceivedThreaded;
            if (threaded != null) threaded(condition, stackTrace, type);
        }
    }

    /// <summary>A phone screen of a fixed size.</summary>
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 160f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }
}
