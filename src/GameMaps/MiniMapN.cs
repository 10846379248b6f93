/*
 * Component holders for map icons: one for UI canvas icons, the other for world-space sprite icons
 * with an optional scale flag and base scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMaps
{
    public class MiniMapIcon : MonoBehaviour
    {
        public GameObject GO;
        public RectTransform Trans;
        public Image Icon;
        public AnimationsInCanvas AnimControl;
    }
    public class MpIcN : MonoBehaviour
    {
        public GameObject GO;
        public Transform Trans;
        public SpriteRenderer Icon;
        public SprtAnimPlayN AnimControl;
        public bool isScaleable = true;
        public Vector3 baseScale = TransEx.V3One;
    }
}
