// Part of the plain stand-in of the Unity engine API: a Camera that renders nothing but does Unity's
// projection math (perspective or orthographic) between the world, the viewport and the screen.

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? aspectOverride;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>The camera rendering right now; none, as the stand-in renders nothing.</summary>
        public static Camera current { get { return null; } }

        /// <summary>The whole screen, or the whole target texture.</summary>
        public Rect pixelRect
        {
            get
            {
                return targetTexture != null ? new Rect(0f, 0f, targetTexture.width, targetTexture.height)
                                             : new Rect(0f, 0f, Screen.width, Screen.height);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        /// <summary>Width over height of the pixel rect, unless set.</summary>
        public float aspect
        {
            get
            {
                if (aspectOverride.HasValue) return aspectOverride.Value;
                var p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { aspectOverride = value; }
        }

        /// <summary>Half the height of the view at a depth along the camera's forward.</summary>
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
        }

        /// <summary>x and y from 0 to 1 across the view, z the depth in world units along forward.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var tf = transform;
            var local = Quaternion.Inverse(tf.rotation) * (position - tf.position);
            float halfH = HalfHeight(local.z);
            float halfW = halfH * aspect;
            return new Vector3(0.5f + local.x / (2f * halfW), 0.5f + local.y / (2f * halfH), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var tf = transform;
            float halfH = HalfHeight(position.z);
            float halfW = halfH * aspect;
            var local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
            return tf.position + tf.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            var p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewport(position)); }

        /// <summary>From the near plane through the screen point (along forward for an orthographic camera).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var v = ScreenToViewport(position);
            v.z = nearClipPlane;
            var origin = ViewportToWorldPoint(v);
            var tf = transform;
            return new Ray(origin, orthographic ? tf.forward : origin - tf.position);
        }

        Vector3 ScreenToViewport(Vector3 position)
        {
            var p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }
    }
}
