// Part of the plain stand-in of the Unity engine API: art assets as blank named placeholders that hold
// their values, and the factory that Resources.Load calls for them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Blank art assets that draw nothing and keep whatever values are set on them, plus the
    /// factory that turns a Resources.Load request into a named placeholder. Material keeps its
    /// property values in one dictionary per kind, keyed by Shader.PropertyToID, so calls by name
    /// and by ID reach the same value.
    /// </summary>
    public class Texture : Object
    {
        public virtual int width { get; set; } = 64;
        public virtual int height { get; set; } = 64;
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
            : this(width, height, depth, format, RenderTextureReadWrite.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }
    }

    /// <summary>A sprite of 100 pixels at 100 pixels per unit unless set otherwise.</summary>
    public sealed class Sprite : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
        internal Sprite() { }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>The clip's length in seconds; the setter is the stand-in's own.</summary>
        public float length { get; set; } = 1f;
        internal AudioClip() { }
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; }
        public Mesh() { }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        Shader() { }

        public static Shader Find(string name)
        {
            Shader shader;
            // Unity gives null for a shader name it doesn't know, but here any name gives a
            // shader, made on the first request and the same one on each request after.
            if (!shaders.TryGetValue(name, out shader)) shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                int id;
                if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }
    }

    /// <summary>A material holds its shader and its property values, by name or by PropertyToID.</summary>
    public class Material : Object
    {
        Dictionary<int, float> floats = new Dictionary<int, float>();
        Dictionary<int, Vector4> vectors = new Dictionary<int, Vector4>();
        Dictionary<int, Color> colors = new Dictionary<int, Color>();
        Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();

        public Shader shader { get; set; }

        Material() { }

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.vectors) vectors[p.Key] = p.Value;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.textures) textures[p.Key] = p.Value;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
        }

        static int MainTex { get { return Shader.PropertyToID("_MainTex"); } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture(MainTex); } set { SetTexture(MainTex, value); } }
        public Vector2 mainTextureOffset { get { return Get(offsets, MainTex, Vector2.zero); } set { offsets[MainTex] = value; } }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return Get(floats, nameID, 0f); }

        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }

        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { vectors[nameID] = value; }
        public Vector4 GetVector(int nameID) { return Get(vectors, nameID, new Vector4(0f, 0f, 0f, 0f)); }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { colors[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return Get(colors, nameID, Color.white); }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { textures[nameID] = value; }
        public Texture GetTexture(int nameID) { return Get(textures, nameID, null); }

        static T Get<T>(Dictionary<int, T> values, int id, T fallback)
        {
            T value;
            return values.TryGetValue(id, out value) ? value : fallback;
        }
    }

    /// <summary>Blank named art for Resources.Load.</summary>
    internal static class Placeholders
    {
        /// <summary>
        /// Each call makes a new blank asset under the given name, and a type not listed gives
        /// null. A shader comes from Shader.Find, so the same name gives the same shader.
        /// </summary>
        internal static Object Create(Type type, string name)
        {
            Object asset;
            if (type == typeof(Sprite)) asset = new Sprite();
            else if (type == typeof(Texture)) asset = new Texture();
            else if (type == typeof(AudioClip)) asset = new AudioClip();
            else if (type == typeof(Material)) asset = new Material(Shader.Find("Standard"));
            else if (type == typeof(Mesh)) asset = new Mesh();
            else if (type == typeof(Shader)) return Shader.Find(name);
            else if (type == typeof(AnimatorOverrideController)) asset = new AnimatorOverrideController();
            else if (type == typeof(RuntimeAnimatorController)) asset = new RuntimeAnimatorController();
            else return null;
            asset.name = name;
            return asset;
        }
    }
}
