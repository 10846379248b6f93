// Part of the plain stand-in of the Unity engine API: UnityAction and UnityEvent with runtime listeners,
// and the calls wired in the inspector (Engine.AddPersistentListener), which a clone keeps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>The inspector's calls run first, then the listeners in the order added; one added
    /// twice runs twice.</summary>
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        [SerializeField] internal List<Delegate> persistentCalls = new List<Delegate>();

        internal void Add(Delegate call) { if (call != null) listeners.Add(call); }
        internal void Remove(Delegate call) { listeners.RemoveAll(d => d.Equals(call)); }
        /// <summary>The listeners added by code; the inspector's calls stay, as in Unity.</summary>
        public void RemoveAllListeners() { listeners.Clear(); }
        internal Delegate[] Snapshot() { return persistentCalls.Concat(listeners).ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction d in Snapshot()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in Snapshot()) d(arg0); }
    }
}
