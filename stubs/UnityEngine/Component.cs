// Part of the plain stand-in of the Unity engine API: Component, Behaviour and MonoBehaviour,
// with the script messages (Awake, Start, Update, ...) found by name as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledCalled, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        /// <summary>
        /// A tag that is not defined just gives false here. Unity reports an undefined tag as an
        /// error.
        /// </summary>
        public bool CompareTag(string tag) { return go.tag == tag; }
        /// <summary>
        /// On a destroyed component, these calls still reach its former GameObject here. In Unity,
        /// any such access through a destroyed component throws MissingReferenceException; in this
        /// stub only the two GetComponentsInChildren calls below do that.
        /// </summary>
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return Alive().go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Alive().go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        /// <summary>As in Unity, a destroyed component can't be asked for its children's components.</summary>
        Component Alive()
        {
            if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            return this;
        }

        internal virtual bool IsOn { get { return true; } }

        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineUpdate() { }
        internal virtual void EngineFixedUpdate() { }

        /// <summary>Awake once, then OnEnable when the component is on.</summary>
        internal void Wake()
        {
            if (destroyed || !go.activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                Engine.live.Add(this);
                Call("Awake");
                if (destroyed || !go.activeInHierarchy) return;
            }
            if (IsOn && !enabledCalled)
            {
                enabledCalled = true;
                EngineEnable();
                Call("OnEnable");
            }
        }

        internal void Sleep(bool stopCoroutines)
        {
            if (enabledCalled)
            {
                enabledCalled = false;
                Call("OnDisable");
                EngineDisable();
            }
            if (stopCoroutines && this is MonoBehaviour) ((MonoBehaviour)this).StopAllCoroutines();
        }

        internal void Kill()
        {
            if (destroyed) return;
            Sleep(true);
            if (awoken) Call("OnDestroy");
            destroyed = true;
            go.components.Remove(this);
            Engine.live.Remove(this);
        }

        internal override void DestroyNow()
        {
            if (this is Transform) go.DestroyNow();
            else Kill();
        }

        internal virtual void Call(string message, object arg = null) { }
    }

    public class Behaviour : Component
    {
        internal bool enabled0 = true;

        public bool enabled
        {
            get { return enabled0; }
            set
            {
                if (enabled0 == value) return;
                enabled0 = value;
                if (destroyed || go == null) return;
                if (value) Wake();
                else Sleep(false);
            }
        }

        public bool isActiveAndEnabled { get { return enabled0 && go != null && go.activeInHierarchy; } }

        internal override bool IsOn { get { return enabled0; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Engine.Timer> invokes = new List<Engine.Timer>();

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!messages.TryGetValue(type, out byName)) messages[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(name, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
            return byName[name] = m;
        }

        internal override void Call(string message, object arg = null)
        {
            var m = FindMethod(GetType(), message);
            if (m == null) return;
            var result = Engine.Guard(this, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            // Any message whose method returns an IEnumerator is run as a coroutine here, Awake
            // and Update included. Unity lets Start be a coroutine, but not Awake or Update.
            if (result is IEnumerator) StartCoroutine((IEnumerator)result);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = FindMethod(GetType(), methodName);
            // An unknown name fails here with a NullReferenceException, because m is null. A
            // method that needs a parameter fails in Invoke. Unity logs an error instead.
            var routine = (IEnumerator)m.Invoke(this, null);
            var c = StartCoroutine(routine);
            c.methodName = methodName;
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray()) if (c.root == routine) c.Stop();
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) { Engine.AddTimer(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddTimer(this, methodName, time, repeatRate); }
        public void CancelInvoke() { foreach (var t in invokes) t.cancelled = true; invokes.Clear(); }
        public void CancelInvoke(string methodName)
        {
            foreach (var t in invokes.ToArray())
                if (t.method == methodName) { t.cancelled = true; invokes.Remove(t); }
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class MissingReferenceException : SystemException
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
