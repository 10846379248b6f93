// Part of the plain stand-in of the Unity engine API: PlayerPrefs kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key) { Load(); return values.ContainsKey(key); }


        /// <summary>Writes every key, one a line: type, key and value, tab-separated and escaped.</summary>
        public static void Save()
        {
            Load();
            var sb = new StringBuilder();
            foreach (var pair in values)
            {
                char type = pair.Value is int ? 'i' : pair.Value is float ? 'f' : 's';
                var text = type == 'f' ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
                                       : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }

        static void Set(string key, object value)
        {
            Load();
            values[key] = value;
            // Every change is written to the file at once, while Unity keeps changes in memory
            // until Save is called or the application quits.
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            Load();
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        /// <summary>Reads the file the first time, and again whenever persistentDataPath has changed.</summary>
        static void Load()
        {
            var path = FilePath;
            if (path == loadedFrom) return;
            loadedFrom = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3 || parts[0].Length != 1) continue;
                var key = Unescape(parts[1]);
                var text = Unescape(parts[2]);
                switch (parts[0][0])
                {
                    case 'i': values[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
                    case 'f': values[key] = float.Parse(text, CultureInfo.InvariantCulture); break;
                    default: values[key] = text; break;
                }
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
