/*
 * Shows a renderer only while the player is within a set distance of where the object stood at
 * startup. RenderData caches the renderer, that fixed position, the clamped squared distance and a
 * byte flag that mirrors the enabled state. Update therefore touches the renderer only when that
 * state flips.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace OptimizeOnDistance
{
    [System.Serializable]
    public class RenderData
    {
        public Renderer Renderer;
        public byte isRenderer;
        public Vector3 StaticPosition;
        public float SqrDistance;
    }
}

namespace OptimizeOnDistance
{
    public class RenderOnDistance : MonoBehaviour
    {
        public float Dist = 100;
        public bool DontRegister;
        [HideInInspector]
        public RenderData data;
        private Vector3 targetPos;
        private Vector3 tmpV3;
  
        private void Awake()
        {
            Init();
        }

        /// <summary>
        /// After GetRenderData sets the starting state, the component removes itself unless
        /// DontRegister is set, so only those objects keep checking distance in Update.
        /// </summary>
        private void Init()
        {
            data.Renderer = GetComponent<Renderer>();
            if (!data.Renderer)
            {
                Destroy(this);
                return;
            }
            GetRenderData();
            if (!DontRegister)
            {
                Destroy(this);
            }
        }

        public RenderData GetRenderData()
        {
            if (data == null)
            {
                data = new RenderData();
            }
            data.Renderer = GetComponent<Renderer>();
            if (!data.Renderer)
            {
                Destroy(this);
                return null;
            }
            data.StaticPosition = this.transform.position;
            // The squared distance avoids a square root every frame. Dist 100 gives 10000 before
            // clamping to the StaticData limits, and a result of 0 or less hides the renderer.
            data.SqrDistance = Mathf.Clamp(Dist * Dist, StaticData.MinRenderSqrDistance, StaticData.MaxRenderSqrDistance);
            data.Renderer.enabled = data.SqrDistance > 0;
            data.isRenderer = (byte) (data.SqrDistance > 0 ? 1 : 0) ;
            return data;
        }

        private void Update()
        {
            targetPos = PlScrN.CurrentObjectPlayerControl.position;

            float x = targetPos.x;
            float y = targetPos.y;
            float z = targetPos.z;
            tmpV3 = data.StaticPosition;
            // The position is captured once, so this check ignores any later movement of the
            // object.
            if ((x - tmpV3.x) * (x - tmpV3.x) + (y - tmpV3.y) * (y - tmpV3.y) + (z - tmpV3.z) * (z - tmpV3.z) > data.SqrDistance)
            {
                if (data.isRenderer == 1)
                {
                    data.Renderer.enabled = false;
                    data.isRenderer = 0;
                }
            }
            else
            {
                if (data.isRenderer == 0)
                {
                    data.Renderer.enabled = true;
                    data.isRenderer = 1;
                }
            }
        }
    }
}
