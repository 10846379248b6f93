// Part of the plain stand-in of the Unity engine API: GameObject, its components and its
// activation, with Awake/OnEnable/OnDisable called as Unity calls them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf0 = true;
        internal bool keepOnLoad, isPrefab;
        Transform tf;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { Attach(new Transform()); }

        internal GameObject(string name, bool unused)
        {
            this.name = name;
            all.Add(this);
        }

        public Transform transform { get { return tf; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf0; } }
        public bool activeInHierarchy
        {
            get { return activeSelf0 && !destroyed && !isPrefab && (tf == null || tf.parent == null || tf.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string other) { return tag == other; }

        public void SetActive(bool value)
        {
            if (activeSelf0 == value) return;
            if (!value) Deactivate();
            activeSelf0 = value;
            if (value) Activate(true);
        }

        /// <summary>Runs Awake and OnEnable on what has just become active in the hierarchy.</summary>
        internal void Activate(bool recursive)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray()) c.Wake();
            if (recursive)
                foreach (var child in tf.children.ToArray()) child.gameObject.Activate(true);
        }

        internal void Deactivate()
        {
            if (!activeInHierarchy) return;
            foreach (var child in tf.children.ToArray()) child.gameObject.Deactivate();
            foreach (var c in components.ToArray()) c.Sleep(true);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform) tf = (Transform)c;
            components.Add(c);
        }

        internal void ReplaceTransform(Transform t)
        {
            components.Remove(tf);
            t.go = this;
            tf = t;
            components.Insert(0, t);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(tf)) return tf;
                var old = tf;
                var t = (Transform)Activator.CreateInstance(type, true);
                ReplaceTransform(t);
                t.CopyPlacement(old);
                return t;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var field in typeof(RequireComponent).GetFields())
                {
                    var needed = field.GetValue(req) as Type;
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
                }
            var c = (Component)New(type);
            Attach(c);
            if (!(type.Assembly == typeof(Object).Assembly)) SerializedDefaults(c);
            if (activeInHierarchy) c.Wake();
            return c;
        }

        /// <summary>Null serialized arrays, lists, strings and [Serializable] classes get empty values, as
        /// Unity's serializer leaves them.</summary>
        static void SerializedDefaults(object target)
        {
            foreach (var f in SerializedFields(target.GetType(), false))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                         && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var value = Activator.CreateInstance(t);
                    f.SetValue(target, value);
                    SerializedDefaults(value);
                }
            }
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<Component>();
            Collect(typeof(T), includeInactive, list);
            var result = new T[list.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)(object)list[i];
            return result;
        }

        void Collect(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
            foreach (var child in tf.children) child.gameObject.Collect(type, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = tf; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in all)
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            Deactivate();
            foreach (var child in tf.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) c.Kill();
            if (tf.parent != null) tf.parent.children.Remove(tf);
            destroyed = true;
            all.Remove(this);
        }
    }
}
