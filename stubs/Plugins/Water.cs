// Stand-in for UnityStandardAssets.Water.WaterBase and PlanarReflection, the water components of
// Unity's Standard Assets, which can't be had here. WaterTile (src/UnityStandardAssets/Water) calls
// them when a camera renders a tile; the stand-in engine draws nothing, so there is nothing to do.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class WaterBase : MonoBehaviour
    {
        public void WaterTileBeingRendered(Transform tr, Camera currentCam)
        {
        }
    }

    public class PlanarReflection : MonoBehaviour
    {
        public void WaterTileBeingRendered(Transform tr, Camera currentCam)
        {
        }
    }
}
