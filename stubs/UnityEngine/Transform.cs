// Part of the plain stand-in of the Unity engine API: Transform, with parent and children,
// local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a tree of transforms through parent0 and children and stores only local position,
    /// rotation and scale; world values are worked out on each read by walking up the parents,
    /// world setters convert back to local ones, and SetParent also deactivates or activates the
    /// object when its active state in the hierarchy changes.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parent0;
        internal Vector3 localPosition0;
        internal Quaternion localRotation0 = Quaternion.identity;
        internal Vector3 localScale0 = Vector3.one;

        public Transform parent { get { return parent0; } set { SetParent(value, true); } }
        public Transform root { get { return parent0 == null ? this : parent0.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parent0) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = go.activeInHierarchy;
            if (parent0 != null) parent0.children.Remove(this);
            parent0 = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale0 = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive && !go.activeInHierarchy)
            {
                var now = parent0;
                parent0 = null;
                go.Deactivate();
                parent0 = now;
            }
            else if (!wasActive && go.activeInHierarchy) go.Activate(true);
        }

        internal void SetParentLocal(Transform p)
        {
            parent0 = p;
            p.children.Add(this);
        }

        internal void CopyPlacement(Transform old)
        {
            localPosition0 = old.localPosition0;
            localRotation0 = old.localRotation0;
            localScale0 = old.localScale0;
            parent0 = old.parent0;
            if (parent0 != null) parent0.children[parent0.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var c in children) c.parent0 = this;
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        /// <summary>
        /// A transform without a parent is left where it is in this stub, whereas Unity also
        /// reorders root objects among the scene's roots.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parent0 == null) return;
            parent0.children.Remove(this);
            parent0.children.Insert(Mathf.Clamp(index, 0, parent0.children.Count), this);
        }

        public Vector3 localPosition { get { return localPosition0; } set { localPosition0 = value; } }
        public Quaternion localRotation { get { return localRotation0; } set { localRotation0 = value; } }
        public Vector3 localScale { get { return localScale0; } set { localScale0 = value; } }
        public Vector3 localEulerAngles { get { return localRotation0.eulerAngles; } set { localRotation0 = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parent0 == null ? localPosition0 : parent0.TransformPoint(localPosition0); }
            set { localPosition0 = parent0 == null ? value : parent0.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent0 == null ? localRotation0 : parent0.rotation * localRotation0; }
            set { localRotation0 = parent0 == null ? value : Quaternion.Inverse(parent0.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return parent0 == null ? localScale0 : Vector3.Scale(parent0.lossyScale, localScale0); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition0 + localRotation0 * Vector3.Scale(localScale0, p);
            return parent0 == null ? local : parent0.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = parent0 == null ? p : parent0.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRotation0) * (local - localPosition0);
            return new Vector3(Div(v.x, localScale0.x), Div(v.y, localScale0.y), Div(v.z, localScale0.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation0 = localRotation0 * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
    }
}
