/*
 * Passes each render of this water tile, with its transform and the camera drawing it, to the
 * PlanarReflection and WaterBase it finds; ExecuteInEditMode makes this run in the editor too.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterTile : MonoBehaviour
    {
        public PlanarReflection reflection;
        public WaterBase waterBase;

        public void Start()
        {
            AcquireComponents();
        }


        /// <summary>
        /// Fills only fields left empty, looking on the parent when there is one and otherwise on
        /// this object, so references set in the Inspector are kept.
        /// </summary>
        void AcquireComponents()
        {
            if (!reflection)
            {
                if (transform.parent)
                {
                    reflection = transform.parent.GetComponent<PlanarReflection>();
                }
                else
                {
                    reflection = transform.GetComponent<PlanarReflection>();
                }
            }

            if (!waterBase)
            {
                if (transform.parent)
                {
                    waterBase = transform.parent.GetComponent<WaterBase>();
                }
                else
                {
                    waterBase = transform.GetComponent<WaterBase>();
                }
            }
        }


        // Called when visible
        public void OnWillRenderObject()
        {
            // Either component may be missing; each is called only if found.
            if (reflection)
            {
                reflection.WaterTileBeingRendered(transform, Camera.current);
            }
            if (waterBase)
            {
                waterBase.WaterTileBeingRendered(transform, Camera.current);
            }
        }
    }
}
