// Part of the plain stand-in of the Unity engine API: plain physics. Colliders have world bounds;
// queries and trigger/collision messages work over those bounds; a Rigidbody moves by its velocity
// each fixed step and gravity stops at the ground. There is no other collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has Collide, which makes a query hit triggers whatever queriesHitTriggers says.
    /// This stub lacks it, so a query can hit triggers only through the global setting.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal, Ignore }
    /// <summary>
    /// Unity also has VelocityChange, which this stub lacks.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse }

    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Unity also defines per-axis rotation flags and FreezeAll, which this stub lacks. The
        /// values that are here have Unity's numbers.
        /// </summary>
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotation = 112
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>Layers past Unity's built-in ones are numbered as they are first named.</summary>
        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for a name that no layer has. Here any unknown name is appended and
            // gets the next index, and naming enough of them goes past Unity's 32 layers.
            int i = names.IndexOf(layerName);
            if (i < 0) { names.Add(layerName); i = names.Count - 1; }
            return i;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly HashSet<long> touching = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        static bool Hits(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if (c.destroyed || !c.isActiveAndEnabled || ((1 << c.gameObject.layer) & layerMask) == 0) return false;
            if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) return false;
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(new Ray(origin, direction), maxDistance, layerMask, q);
            hitInfo = default(RaycastHit);
            if (all.Length == 0) return false;
            hitInfo = all[0];
            for (int i = 1; i < all.Length; i++) if (all[i].distance < hitInfo.distance) hitInfo = all[i];
            return true;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, q);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            var d = end - start;
            return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var result = new List<RaycastHit>();
            var dir = ray.direction.normalized;
            foreach (var c in colliders.ToArray())
            {
                if (!Hits(c, layerMask, q)) continue;
                float dist; Vector3 normal;
                // As the engine, a collider that the ray starts inside (distance 0) is not reported.
                if (RayBox(ray.origin, dir, c.bounds, out dist, out normal) && dist > 0f && dist <= maxDistance)
                    result.Add(new RaycastHit { collider = c, distance = dist, point = ray.origin + dir * dist, normal = normal });
            }
            return result.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        /// <summary>A box swept along a direction: the ray from the centre against bounds grown by the box's half size.</summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            // The orientation argument is ignored, so the box is always axis-aligned, unlike in
            // Unity. A collider that the box already overlaps at the start is reported here at
            // distance 0, while Unity's BoxCast does not detect it.
            hitInfo = default(RaycastHit);
            bool found = false;
            var dir = direction.normalized;
            foreach (var c in colliders.ToArray())
            {
                if (!Hits(c, layerMask, q)) continue;
                var b = c.bounds;
                b.Expand(halfExtents * 2f);
                float dist; Vector3 normal;
                if (RayBox(center, dir, b, out dist, out normal) && dist <= maxDistance && (!found || dist < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, distance = dist, point = center + dir * dist, normal = normal };
                    found = true;
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var result = new List<Collider>();
            foreach (var c in colliders.ToArray())
                if (Hits(c, layerMask, q) && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) result.Add(c);
            return result.ToArray();
        }

        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int mask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            // The rotated box is replaced by the axis-aligned box that encloses its eight corners.
            // A collider near the corner of a rotated box can therefore be counted here where
            // Unity would not count it.
            var box = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
                box.Encapsulate(center + orientation * new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x,
                    (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z));
            int n = 0;
            foreach (var c in colliders.ToArray())
                if (n < results.Length && Hits(c, mask, q) && c.bounds.Intersects(box)) results[n++] = c;
            return n;
        }

        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float dist, out Vector3 normal)
        {
            float tmin = 0f, tmax = float.MaxValue;
            normal = Vector3.zero;
            dist = 0f;
            Vector3 min = b.min, max = b.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = o[axis], da = d[axis];
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < min[axis] || oa > max[axis]) return false;
                    continue;
                }
                float t1 = (min[axis] - oa) / da, t2 = (max[axis] - oa) / da;
                float sign = -1f;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[axis] = sign; }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            dist = tmin;
            if (normal == Vector3.zero) normal = -d;
            return true;
        }

        /// <summary>One fixed step: bodies move, then trigger and collision messages for pairs whose
        /// bounds start, go on or stop overlapping, where one side has a Rigidbody.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var rb in bodies.ToArray()) rb.Move(dt);
            var now = new HashSet<long>();
            var list = colliders.ToArray();
            for (int i = 0; i < list.Length; i++)
            {
                var a = list[i];
                if (a.destroyed || !a.isActiveAndEnabled) continue;
                var ba = a.bounds;
                var ra = a.attachedRigidbody;
                for (int j = i + 1; j < list.Length; j++)
                {
                    var b = list[j];
                    if (b.destroyed || !b.isActiveAndEnabled) continue;
                    var rbB = b.attachedRigidbody;
                    if (ra == null && rbB == null) continue;
                    if (ra != null && ra == rbB) continue;
                    if (!ba.Intersects(b.bounds)) continue;
                    long key = Key(a, b);
                    now.Add(key);
                    pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool entered = !touching.Contains(key);
                    Send(a, b, trigger ? (entered ? "OnTriggerEnter" : "OnTriggerStay") : (entered ? "OnCollisionEnter" : "OnCollisionStay"));
                }
            }
            foreach (var key in touching)
            {
                if (now.Contains(key)) continue;
                var p = pairs[key];
                pairs.Remove(key);
                if (p.Key.destroyed || p.Value.destroyed) continue;
                Send(p.Key, p.Value, p.Key.isTrigger || p.Value.isTrigger ? "OnTriggerExit" : "OnCollisionExit");
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static long Key(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }

        static void Send(Collider a, Collider b, string message)
        {
            bool collision = message.StartsWith("OnCollision");
            Deliver(a, b, message, collision);
            Deliver(b, a, message, collision);
        }

        static void Deliver(Collider self, Collider other, string message, bool collision)
        {
            object arg = other;
            if (collision)
            {
                var va = self.attachedRigidbody == null ? Vector3.zero : self.attachedRigidbody.velocity;
                var vb = other.attachedRigidbody == null ? Vector3.zero : other.attachedRigidbody.velocity;
                arg = new Collision { collider = other, relativeVelocity = vb - va };
            }
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy) c.Call(message, arg);
        }

        internal static float GroundHeight(Vector3 position)
        {
            var t = Terrain.activeTerrain;
            return t == null ? 0f : t.SampleHeight(position) + t.transform.position.y;
        }
    }
}
