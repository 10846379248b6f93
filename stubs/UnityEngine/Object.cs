// Part of the plain stand-in of the Unity engine API: the base object, with Unity's null rule,
// Instantiate (a clone of a GameObject tree) and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        internal bool destroyPending;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other)
        {
            var o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return this == o;
        }
        public override int GetHashCode() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static Object Instantiate(Object original) { return Clone(original, null, null, null, false); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null, false); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, position, rotation, true); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t <= 0f) { obj.destroyPending = true; Engine.pendingDestroy.Add(obj); }
            else Engine.delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }

        internal virtual void DestroyNow() { destroyed = true; }

        /// <summary>
        /// Marks the root of the object's tree, whatever part of the tree is given. Unity accepts
        /// only a root GameObject or a component on one; for any other object it logs a warning and
        /// does nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Find(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Find(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        static IEnumerable<Object> Find(Type type)
        {
            foreach (var go in GameObject.all.ToArray())
            {
                if (!go.activeInHierarchy || go.destroyed) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) yield return c;
            }
        }

        /// <summary>A new script: by its parameterless constructor, or else by one whose parameters all
        /// have default values (Unity makes such scripts too).</summary>
        internal static object New(Type type)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (type.GetConstructor(all, null, Type.EmptyTypes, null) == null)
                foreach (var c in type.GetConstructors(all))
                {
                    var ps = c.GetParameters();
                    if (ps.Length > 0 && Array.TrueForAll(ps, p => p.IsOptional))
                        return c.Invoke(BindingFlags.OptionalParamBinding, null, Array.ConvertAll(ps, p => Type.Missing), null);
                }
            return Activator.CreateInstance(type, true);
        }

        // ---- Instantiate: a copy of the tree, its fields copied as Unity's serializer would ----

        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                CopyFields(original, copy, new Dictionary<object, object>(), true);
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(sourceGo, map);
            clone.name = sourceGo.name + "(Clone)";
            var tf = clone.transform;
            if (parent != null) tf.SetParent(parent, worldSpace && !position.HasValue);
            if (position.HasValue) { tf.position = position.Value; tf.rotation = rotation.Value; }
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                var c = pair.Key as Component;
                if (c == null) continue;
                CopyFields(c, pair.Value, map, c.GetType().Assembly == typeof(Object).Assembly);
                if (c is Behaviour) ((Behaviour)pair.Value).enabled0 = ((Behaviour)c).enabled0;
            }
            clone.Activate(true);
            return map[original] as Object;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, false);
            map[source] = go;
            go.activeSelf0 = source.activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            go.keepOnLoad = false;
            var tf = source.transform;
            go.ReplaceTransform((Transform)Activator.CreateInstance(tf.GetType(), true));
            map[tf] = go.transform;
            go.transform.localPosition0 = tf.localPosition0;
            go.transform.localRotation0 = tf.localRotation0;
            go.transform.localScale0 = tf.localScale0;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)New(c.GetType());
                map[c] = copy;
                go.Attach(copy);
            }
            foreach (Transform child in tf.children.ToArray())
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentLocal(go.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type, bool all)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields) && !all) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)) break;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (all || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                }
            }
            fields = list.ToArray();
            if (!all) fieldCache[type] = fields;
            return fields;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, bool all)
        {
            foreach (var f in SerializedFields(from.GetType(), all))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, all));
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map, bool all)
        {
            if (value == null) return null;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            // An inspector-wired call goes to the clone's copy of its target, when that lies in the tree.
            var call = value as Delegate;
            if (call != null)
                return call.Target != null && map.TryGetValue(call.Target, out mapped) ? Delegate.CreateDelegate(call.GetType(), mapped, call.Method) : call;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is Array)
            {
                var a = (Array)value;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, all), i);
                return copy;
            }
            if (value is IList && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)value) copy.Add(CopyValue(item, null, map, all));
                return copy;
            }
            // Unity's serializer does not serialize dictionaries, so a Unity clone keeps whatever
            // its field initializer makes. This stub instead copies each entry, copying the values
            // and sharing the keys.
            if (value is IDictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)value) copy[e.Key] = CopyValue(e.Value, null, map, all);
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) || all)
            {
                // Two fields that point at one serializable object get one shared copy here.
                // Unity's default serializer copies such a class inline for each field, so a Unity
                // clone would hold separate objects.
                if (map.TryGetValue(value, out mapped)) return mapped;
                // As Unity's serializer, a class without a parameterless constructor is made without one.
                var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                CopyFields(value, copy, map, false);
                return copy;
            }
            return value;
        }
    }
}
