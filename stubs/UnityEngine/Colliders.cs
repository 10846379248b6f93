// Part of the plain stand-in of the Unity engine API: colliders (world bounds only), Rigidbody,
// joints and Terrain.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool enabled0 = true;
        public bool isTrigger;
        public bool enabled
        {
            get { return enabled0; }
            set { enabled0 = value; }
        }
        internal bool isActiveAndEnabled { get { return enabled0 && go != null && go.activeInHierarchy; } }
        public Rigidbody attachedRigidbody { get { return go == null ? null : go.GetComponentInParent<Rigidbody>(); } }
        /// <summary>
        /// The base collider's bounds here is a zero-size box at the transform's position. Unity
        /// gives the world box around the collider's actual shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal override void EngineEnable() { Physics.colliders.Add(this); }
        internal override void EngineDisable() { Physics.colliders.Remove(this); }

        /// <summary>The world box around a local box under the transform's rotation and scale.</summary>
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            var half = size * 0.5f;
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x,
                    (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z)));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return WorldBox(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds { get { return WorldBox(center, Vector3.one * radius * 2f); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        public override Bounds bounds
        {
            get
            {
                var size = Vector3.one * radius * 2f;
                size[direction] = Mathf.Max(height, radius * 2f);
                return WorldBox(center, size);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;
        bool sleeping;

        internal override void EngineEnable() { Physics.bodies.Add(this); }
        internal override void EngineDisable() { Physics.bodies.Remove(this); }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * Time.fixedDeltaTime / mass; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                // Impulse and VelocityChange both divide by mass here. Unity's VelocityChange
                // ignores mass, so a heavy body gets a smaller change here than in Unity.
                default: velocity += force / mass; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

        /// <summary>A push away from the centre that falls off to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            var from = explosionPosition - Vector3.up * upwardsModifier;
            var dir = transform.position - from;
            float dist = dir.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce((dist > 1e-5f ? dir / dist : Vector3.up) * explosionForce * falloff, mode);
        }

        /// <summary>
        /// The rotation is set at once. Unity's MoveRotation instead turns the body during the next
        /// physics step.
        /// </summary>
        public void MoveRotation(Quaternion q) { transform.rotation = q; }
        public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }

        internal void Move(float dt)
        {
            if (isKinematic || destroyed || !go.activeInHierarchy || (sleeping && velocity == Vector3.zero)) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
            var p = transform.position + velocity * dt;
            float ground = Physics.GroundHeight(p);
            if (p.y < ground && velocity.y <= 0f) { p.y = ground; velocity.y = 0f; }
            transform.position = p;
            // Rotation stops only when all three FreezeRotation axes are set. A single frozen
            // axis, such as FreezeRotationX alone, has no effect here. Unity freezes each axis on
            // its own.
            if ((constraints & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation && angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.Euler(angularVelocity * (Mathf.Rad2Deg * dt)) * transform.rotation;
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public float breakForce = Mathf.Infinity;
    }

    /// <summary>Holds its body at the same place relative to the connected body each fixed step; where its
    /// own object has no free body (none, or a kinematic one), the connected body is carried along instead.</summary>
    public class FixedJoint : Joint
    {
        Rigidbody linked;
        Vector3 offset;
        Quaternion relative;

        internal override void EngineFixedUpdate()
        {
            if (connectedBody == null) { linked = null; return; }
            var other = connectedBody.transform;
            var own = GetComponent<Rigidbody>();
            if (own == null || own.isKinematic)
            {
                if (linked != connectedBody)
                {
                    linked = connectedBody;
                    offset = transform.InverseTransformPoint(other.position);
                    relative = Quaternion.Inverse(transform.rotation) * other.rotation;
                }
                other.position = transform.TransformPoint(offset);
                other.rotation = transform.rotation * relative;
                connectedBody.velocity = own != null ? own.velocity : Vector3.zero;
                return;
            }
            if (linked != connectedBody)
            {
                linked = connectedBody;
                offset = other.InverseTransformPoint(transform.position);
                relative = Quaternion.Inverse(other.rotation) * transform.rotation;
            }
            transform.position = other.TransformPoint(offset);
            transform.rotation = other.rotation * relative;
            var rb = GetComponent<Rigidbody>();
            if (rb != null) rb.velocity = connectedBody.velocity;
        }
    }

    public class TerrainData : Object
    {
        public Vector3 size = new Vector3(1000f, 600f, 1000f);
        public int alphamapWidth = 512;
        public int alphamapHeight = 512;
        public int alphamapLayers = 1;

        /// <summary>The mix of ground layers; the stand-in's ground is all the first layer.</summary>
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var maps = new float[height, width, alphamapLayers];
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++) maps[i, j, 0] = 1f;
            return maps;
        }

        /// <summary>The ground is flat at the terrain's own height.</summary>
        public float GetInterpolatedHeight(float x, float y) { return 0f; }
    }

    public class Terrain : Behaviour
    {
        static readonly List<Terrain> active = new List<Terrain>();
        public TerrainData terrainData = new TerrainData();
        public float heightmapPixelError = 5f;

        public static Terrain activeTerrain { get { return active.Count > 0 ? active[0] : null; } }
        public static Terrain[] activeTerrains { get { return active.ToArray(); } }

        public float SampleHeight(Vector3 worldPosition)
        {
            var local = worldPosition - transform.position;
            return terrainData.GetInterpolatedHeight(local.x / terrainData.size.x, local.z / terrainData.size.z);
        }

        internal override void EngineEnable() { active.Add(this); }
        internal override void EngineDisable() { active.Remove(this); }
    }
}
