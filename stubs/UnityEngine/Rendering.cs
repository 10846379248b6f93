// Part of the plain stand-in of the Unity engine API: renderers, mesh filters, lights and Graphics.
// Nothing is drawn; renderers hold their values, and their bounds are the world box of what they show.

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        bool instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>Seen by some camera: here, any enabled renderer on an active object.</summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        /// <summary>The renderer's own copy of its material, made on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    shared = shared == null ? new Material(Shader.Find("Standard")) { name = "Default-Material" }
                                            : new Material(shared) { name = shared.name + " (Instance)" };
                    instanced = true;
                }
                return shared;
            }
            set { shared = value; instanced = true; }
        }

        /// <summary>The world box around the renderer's local bounds.</summary>
        public Bounds bounds
        {
            get
            {
                var local = LocalBounds();
                var tf = transform;
                var result = new Bounds(tf.TransformPoint(local.center), Vector3.zero);
                var e = local.extents;
                for (int i = 0; i < 8; i++)
                {
                    var corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    result.Encapsulate(tf.TransformPoint(corner));
                }
                return result;
            }
        }

        /// <summary>A unit box around the object when the renderer shows nothing known.</summary>
        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one); }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds()
        {
            var filter = GetComponent<MeshFilter>();
            var mesh = filter == null ? null : filter.sharedMesh;
            return mesh == null ? base.LocalBounds() : mesh.bounds;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        internal override Bounds LocalBounds() { return sharedMesh == null ? base.LocalBounds() : sharedMesh.bounds; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Bounds LocalBounds() { return sprite == null ? new Bounds(Vector3.zero, Vector3.zero) : sprite.bounds; }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool instanced;

        public Mesh sharedMesh { get { return shared; } set { shared = value; instanced = false; } }

        /// <summary>The filter's own copy of its mesh, made on first use, as in Unity.</summary>
        public Mesh mesh
        {
            get
            {
                if (!instanced)
                {
                    shared = shared == null ? new Mesh() : new Mesh { name = shared.name + " Instance", bounds = shared.bounds };
                    instanced = true;
                }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class Light : Behaviour
    {
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
