// Part of the plain stand-in of the Unity engine API: Resources.Load answers text assets from the
// Resources folder next to the game's assembly, prefabs that the host registered, and blank
// placeholders for art (for untyped loads too, under the art folders that the host registered).
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };

        /// <summary>The stand-in's own: the folder that holds the Resources files.</summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab;
            if (Engine.prefabs.TryGetValue(path, out prefab) && prefab != null && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
                return prefab;
            Object asset;
            if (Engine.assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset))
                return asset;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in textExtensions)
                {
                    var file = Path.Combine(Folder, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            if (systemTypeInstance == typeof(Object))
                foreach (var folder in Engine.artFolders)
                    if (path.StartsWith(folder.Key + "/", StringComparison.OrdinalIgnoreCase))
                        return Placeholders.Create(folder.Value, Path.GetFileName(path));
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) return null;
            return Placeholders.Create(systemTypeInstance, Path.GetFileName(path));
        }
    }
}
