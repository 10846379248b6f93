// Part of the plain stand-in of the Unity engine API. Engine is the stand-in's own class, not Unity's:
// the frame loop that a host program or a test drives in fixed steps (so runs repeat), and the
// registration of prefabs and scenes that a real project would hold as assets.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<Timer> timers = new List<Timer>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, Type> artFolders = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        static float fixedAccumulator;

        /// <summary>The length of one frame that Run uses.</summary>
        public static float FrameTime = 1f / 30f;

        internal sealed class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at, repeat;
            internal bool cancelled;
        }

        /// <summary>A prefab that Resources.Load(path) answers. Registered prefabs stay inactive
        /// so that their scripts don't run, as assets don't.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab.Deactivate();
            prefab.isPrefab = true;
            prefab.transform.SetParent(null, true);
            prefab.keepOnLoad = true;
            prefabs[path] = prefab;
        }

        /// <summary>An art asset (a sound, say) that Resources.Load(path) answers also when the
        /// load names no type; typed loads of art get blank placeholders anyway.</summary>
        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

        /// <summary>A folder that holds art of one type (the sounds, say): a load that names no type
        /// answers a blank placeholder of that type for a path under it.</summary>
        public static void RegisterArtFolder(string folder, Type type) { artFolders[folder] = type; }

        /// <summary>A call wired to an event in the inspector: it runs before the listeners added by
        /// code, and a clone's event calls the clone's copy of its target.</summary>
        public static void AddPersistentListener(Events.UnityEvent unityEvent, Events.UnityAction call) { unityEvent.persistentCalls.Add(call); }

        /// <summary>What SceneManager.LoadScene(index) builds.</summary>
        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Drops every object, prefab, scene and timer, and sets the clock back to zero.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.all.ToArray()) go.DestroyNow();
            GameObject.all.Clear();
            live.Clear();
            pendingDestroy.Clear();
            delayedDestroy.Clear();
            timers.Clear();
            prefabs.Clear();
            assets.Clear();
            artFolders.Clear();
            scenes.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.ResetInputAxes();
            Random.InitState(0);
            AndroidJavaObject.Calls.Clear();
            Application.OpenedURLs.Clear();
            fixedAccumulator = 0f;
        }

        public static void Run(float seconds)
        {
            var end = Time.unscaledTime + seconds - FrameTime / 2f;
            while (Time.unscaledTime < end) Step(FrameTime);
        }

        /// <summary>One frame: fixed steps with physics, Start, Update, coroutines, Invoke, LateUpdate,
        /// end-of-frame coroutines, then destroys and a pending scene load.</summary>
        public static void Step(float dt)
        {
            Time.BeginFrame(dt);
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (var c in Snapshot()) if (Running(c)) { c.EngineFixedUpdate(); c.Call("FixedUpdate"); }
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                ResumeCoroutines(2);
            }
            foreach (var c in Snapshot())
                if (!c.started && Running(c)) { c.started = true; c.Call("Start"); }
            foreach (var c in Snapshot()) if (Running(c) && c.started) { c.EngineUpdate(); c.Call("Update"); }
            ResumeCoroutines(0);
            RunTimers();
            foreach (var c in Snapshot()) if (Running(c) && c.started) c.Call("LateUpdate");
            ResumeCoroutines(1);
            DestroyPending();
            SceneManager.LoadPending();
        }

        static Component[] Snapshot() { return live.ToArray(); }

        static bool Running(Component c) { return !c.destroyed && c.enabledCalled; }

        static void ResumeCoroutines(int phase)
        {
            foreach (var c in Snapshot())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.coroutines.Count == 0 || mb.destroyed) continue;
                foreach (var co in mb.coroutines.ToArray())
                    if (co.Ready(phase)) co.Advance();
            }
        }

        internal static void AddTimer(MonoBehaviour owner, string method, float delay, float repeat)
        {
            var t = new Timer { owner = owner, method = method, at = Time.time + delay, repeat = repeat };
            owner.invokes.Add(t);
            timers.Add(t);
        }

        static void RunTimers()
        {
            foreach (var t in timers.ToArray())
            {
                if (t.cancelled || t.owner.destroyed) { timers.Remove(t); continue; }
                if (Time.time < t.at) continue;
                if (t.repeat > 0f) t.at += t.repeat;
                else { timers.Remove(t); t.owner.invokes.Remove(t); }
                t.owner.Call(t.method);
            }
        }

        static void DestroyPending()
        {
            foreach (var d in delayedDestroy.ToArray())
                if (Time.time >= d.Key) { delayedDestroy.Remove(d); pendingDestroy.Add(d.Value); }
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) if (!o.destroyed) o.DestroyNow();
            }
        }

        /// <summary>Calls a script's method; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static object Guard(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get; private set; }
        internal static bool inFixedStep;
        static float frameDelta, levelLoadTime;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            frameDelta = Mathf.Min(dt, maximumDeltaTime) * timeScale;
            time += frameDelta;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }

        internal static void Reset()
        {
            time = fixedTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = frameDelta = levelLoadTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
