using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from an empty world, with its own save folder, a new player's data,
/// sound unpaused, no analytics events, English and a network; it keeps the errors the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    /// <summary>The errors and exceptions logged during the test, each with its kind; the text holds the stack.</summary>
    protected readonly List<(LogType Type, string Text)> Logged = new List<(LogType Type, string Text)>();

    protected GameTest()
    {
        Engine.Reset();
        Directory.CreateDirectory(SaveFolder);
        Application.persistentDataPath = SaveFolder;
        GameController.Paused = false;
        StaticData.PD = new PlayerData();
        AudioController.DeepPause(false);
        AudioController.Pause(false);
        AnalyticsService.Events.Clear();
        Application.systemLanguage = SystemLanguage.English;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.logMessageReceivedThreaded += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceivedThreaded -= OnLog;
        Engine.Reset();
        Directory.Delete(SaveFolder, true);
    }

    void OnLog(string text, string stack, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception) Logged.Add((type, text + "\n" + stack));
    }

    /// <summary>The exceptions logged so far.</summary>
    protected List<string> Exceptions => Logged.Where(l => l.Type == LogType.Exception).Select(l => l.Text).ToList();

    /// <summary>The errors and the exceptions logged so far.</summary>
    protected List<string> Errors => Logged.Select(l => l.Text).ToList();

    /// <summary>No script of the game threw so far; the message names each exception once.</summary>
    protected void NoExceptions() { Assert.True(Exceptions.Count == 0, string.Join("\n---\n", Exceptions.Distinct())); }

    // ---- scene building shared by the test files ----

    /// <summary>Sets a field as the inspector or the scene file does (private [SerializeField] ones too).</summary>
    internal static void Set(object target, string field, object value) { FieldOf(target, field).SetValue(target, value); }

    internal static FieldInfo FieldOf(object target, string name)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    /// <summary>A component on an object that wakes (Awake, OnEnable) only after setup, as a scene loads it.</summary>
    internal static T Make<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        if (setup != null) setup(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>A car's body: a rigidbody and its 2 x 1.5 x 4.5 m box.</summary>
    internal static void CarBody(GameObject go)
    {
        go.AddComponent<Rigidbody>();
        var box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.75f, 0f);
        box.size = new Vector3(2f, 1.5f, 4.5f);
    }

    internal static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>An empty object at position (local to parent, if given).</summary>
    internal static Transform At(string name, Vector3 position, Transform parent = null)
    {
        var t = new GameObject(name).transform;
        if (parent != null) t.SetParent(parent, false);
        t.localPosition = position;
        return t;
    }

    /// <summary>A row of pointer buttons on go, each an image taking the pointer.</summary>
    internal static UIPointerDownUpElements Buttons(GameObject go, int count)
    {
        var buttons = go.AddComponent<UIPointerDownUpElements>();
        buttons.Triggers = new Image[count];
        buttons.Visuals = new Image[count];
        for (int i = 0; i < count; i++)
        {
            buttons.Triggers[i] = Child(go, "Trigger" + i).AddComponent<Image>();
            buttons.Visuals[i] = Child(go, "Visual" + i).AddComponent<Image>();
        }
        return buttons;
    }

    /// <summary>A finger pressed on a button and lifted (after hold seconds of frames, if given).</summary>
    internal static void Press(UIPointerDownUpElements buttons, int id, float hold = 0f)
    {
        var trigger = buttons.Triggers[id].GetComponent<EventTrigger>();
        trigger.OnPointerDown(new PointerEventData(EventSystem.current));
        if (hold > 0f) Engine.Run(hold);
        trigger.OnPointerUp(new PointerEventData(EventSystem.current));
    }

    /// <summary>The host's level (scene 2), loaded and through its first frame.</summary>
    internal static void LoadLevel()
    {
        Engine.RegisterScene(2, Level.Build);
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        Engine.Step(Engine.FrameTime);
    }

    /// <summary>A view on screen: active, under a Canvas.</summary>
    internal static bool OnCanvas(Component view)
    {
        return view.gameObject.activeInHierarchy && view.GetComponentInParent<Canvas>() != null;
    }
}
