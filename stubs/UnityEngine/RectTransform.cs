// Part of the plain stand-in of the Unity engine API: RectTransform and Canvas. A RectTransform's rect
// follows from its anchors, its size and its parent's rect; anchoredPosition is its local position
// measured from the anchors' reference point.

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            get
            {
                var size = sizeDelta;
                var p = parent as RectTransform;
                if (p != null)
                {
                    var pr = p.rect;
                    size.x += pr.width * (anchorMax.x - anchorMin.x);
                    size.y += pr.height * (anchorMax.y - anchorMin.y);
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                var reference = AnchorReference();
                var local = localPosition;
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                var reference = AnchorReference();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        /// <summary>The point in the parent's rect between the anchors, at the pivot's fractions.</summary>
        Vector2 AnchorReference()
        {
            var p = parent as RectTransform;
            if (p == null) return Vector2.zero;
            var pr = p.rect;
            float ax = Mathf.LerpUnclamped(anchorMin.x, anchorMax.x, pivot.x);
            float ay = Mathf.LerpUnclamped(anchorMin.y, anchorMax.y, pivot.y);
            return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
