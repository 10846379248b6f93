/*
 * Hides renderers that are farther from the player's controlled object than their own distance
 * limit, and shows them again once it comes back in range. Each frame, Update tests every entry in
 * objs using squared distances, so no square roots are needed. The array is split in two: the
 * highest indices, in whole groups of 20, go through a loop unrolled to ten entries per pass, and
 * the Length % 20 leftovers at the bottom go through a plain loop. Calc derives that split into
 * remainsObjs, and Update re-runs it when the length no longer matches.
 */
using UnityEngine;

namespace OptimizeOnDistance
{
    public class DisableRenderOnDistance : MonoBehaviour
    {
        /// <summary>
        /// Each entry holds a renderer, a fixed position and a squared distance limit; Update tests
        /// only StaticPosition, so moving the renderer does not change the result.
        /// </summary>
        [SerializeField]
        private RenderData[] objs;
        
        /// <summary>
        /// Index of the last element handled by the tail loop, equal to Length % 20 - 1, or -1 when
        /// there are no leftovers. For example, 47 entries give 6, so indices 0 to 6 go to the tail
        /// loop and 7 to 46 to the unrolled loop.
        /// </summary>
        private int remainsObjs;

        private void Start()
        {
            // Start computes the split once, and Update recomputes it if the array length changes
            // later.
            Calc();
        }


        private void Calc()
        {
            // max counts whole groups of 20; for example, 20 entries give max 1 and remainsObjs
            // -1, so every entry goes through the unrolled loop.
            int max = objs.Length / 20;
            remainsObjs = objs.Length - max * 20 - 1;
            if (objs.Length == 0)
            {
                remainsObjs = -1;
            }
        }

        private Vector3 targetPos;
        private Vector3 tmpV3;
        private RenderData currentRod;
        /// <summary>
        /// Shared cursor: the unrolled loop walks it down from the last index, and it is then reset
        /// for the tail loop.
        /// </summary>
        int i;

        private float x, x1, y, y1, z, z1;
        
        private void Update()
        {            
            int v = objs.Length;
            // Here max is the number of elements covered by whole groups of 20, unlike in Calc,
            // where it counts the groups.
            int max = v / 20 * 20;
            // Recomputes the split when the current length no longer gives the stored leftover
            // count. Otherwise the unrolled loop could read past index 0.
            if (remainsObjs != v - max - 1)
            {
                Calc();
            }

            i = objs.Length - 1;
            // An empty array returns before the player is looked up.
            if (i == -1)
            {
                return;
            }

            // Without a controlled player object, the renderers keep whatever state they had.
            if (PlScrN.CurrentObjectPlayerControl == null)
            {
                return;
            }
            
            targetPos = PlScrN.CurrentObjectPlayerControl.position;

            // The player's coordinates are read once, so every entry is tested against the same
            // point this frame.
            x = targetPos.x;
            y = targetPos.y;
            z = targetPos.z;
            
            // Each pass handles ten entries, walking down from the end; because the covered count
            // is a multiple of 20, i lands exactly on remainsObjs after the last pass. For
            // example, 47 entries start at index 46 and stop at 6 after four passes.
            while (i > remainsObjs)
            {
                currentRod = objs[i--];                
                // Hide when the squared distance exceeds SqrDistance, otherwise show, so a point
                // exactly at the limit counts as visible. Renderer.enabled is written only when
                // isRenderer shows the opposite state (1 shown, 0 hidden), so an entry already in
                // the right state costs only the distance test.
                if ((currentRod.StaticPosition.x - x) * (currentRod.StaticPosition.x - x) +
                    (currentRod.StaticPosition.y - y) * (currentRod.StaticPosition.y - y) +
                    (currentRod.StaticPosition.z - z) * (currentRod.StaticPosition.z - z) >
                    currentRod.SqrDistance)
                {//Distanced
                    // An isRenderer value other than 0 or 1 leaves the renderer untouched in both
                    // branches.
                    if (currentRod.isRenderer == 1)
                    {
                        currentRod.isRenderer = 0;
                        currentRod.Renderer.enabled = false;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.isRenderer = 1;
                        currentRod.Renderer.enabled = true;
                    }
                }

            // Same test as above for the next lower index; the ten copies differ only in which
            // element they read.
            currentRod = objs[i--];                
                if ((currentRod.StaticPosition.x - x) * (currentRod.StaticPosition.x - x) +
                    (currentRod.StaticPosition.y - y) * (currentRod.StaticPosition.y - y) +
                    (currentRod.StaticPosition.z - z) * (currentRod.StaticPosition.z - z) >
                    currentRod.SqrDistance)
                {//Distanced
                    if (currentRod.isRenderer == 1)
                    {
                        currentRod.isRenderer = 0;
                        currentRod.Renderer.enabled = false;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.isRenderer = 1;
                        currentRod.Renderer.enabled = true;
                    }
                }

            currentRod = objs[i--];                
                if ((currentRod.StaticPosition.x - x) * (currentRod.StaticPosition.x - x) +
                    (currentRod.StaticPosition.y - y) * (currentRod.StaticPosition.y - y) +
                    (currentRod.StaticPosition.z - z) * (currentRod.StaticPosition.z - z) >
                    currentRod.SqrDistance)
                {//Distanced
                    if (currentRod.isRenderer == 1)
                    {
                        currentRod.isRenderer = 0;
                        currentRod.Renderer.enabled = false;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.isRenderer = 1;
                        currentRod.Renderer.enabled = true;
                    }
                }


            currentRod = objs[i--];                
                if ((currentRod.StaticPosition.x - x) * (currentRod.StaticPosition.x - x) +
                    (currentRod.StaticPosition.y - y) * (currentRod.StaticPosition.y - y) +
                    (currentRod.StaticPosition.z - z) * (currentRod.StaticPosition.z - z) >
                    currentRod.SqrDistance)
                {//Distanced
                    if (currentRod.isRenderer == 1)
                    {
                        currentRod.isRenderer = 0;
                        currentRod.Renderer.enabled = false;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.isRenderer = 1;
                        currentRod.Renderer.enabled = true;
                    }
                }


            currentRod = objs[i--];                
                if ((currentRod.StaticPosition.x - x) * (currentRod.StaticPosition.x - x) +
                    (currentRod.StaticPosition.y - y) * (currentRod.StaticPosition.y - y) +
                    (currentRod.StaticPosition.z - z) * (currentRod.StaticPosition.z - z) >
                    currentRod.SqrDistance)
                {//Distanced
                    if (currentRod.isRenderer == 1)
                    {
                        currentRod.isRenderer = 0;
                        currentRod.Renderer.enabled = false;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.isRenderer = 1;
                        currentRod.Renderer.enabled = true;
                    }
                }

                
            currentRod = objs[i--];                
                if ((currentRod.StaticPosition.x - x) * (currentRod.StaticPosition.x - x) +
                    (currentRod.StaticPosition.y - y) * (currentRod.StaticPosition.y - y) +
                    (currentRod.StaticPosition.z - z) * (currentRod.StaticPosition.z - z) >
                    currentRod.SqrDistance)
                {//Distanced
                    if (currentRod.isRenderer == 1)
                    {
                        currentRod.isRenderer = 0;
                        currentRod.Renderer.enabled = false;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.isRenderer = 1;
                        currentRod.Renderer.enabled = true;
                    }
                }

                
            currentRod = objs[i--];                
                if ((currentRod.StaticPosition.x - x) * (currentRod.StaticPosition.x - x) +
                    (currentRod.StaticPosition.y - y) * (currentRod.StaticPosition.y - y) +
                    (currentRod.StaticPosition.z - z) * (currentRod.StaticPosition.z - z) >
                    currentRod.SqrDistance)
                {//Distanced
                    if (currentRod.isRenderer == 1)
                    {
                        currentRod.isRenderer = 0;
                        currentRod.Renderer.enabled = false;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.isRenderer = 1;
                        currentRod.Renderer.enabled = true;
                    }
                }


            currentRod = objs[i--];                
                if ((currentRod.StaticPosition.x - x) * (currentRod.StaticPosition.x - x) +
                    (currentRod.StaticPosition.y - y) * (currentRod.StaticPosition.y - y) +
                    (currentRod.StaticPosition.z - z) * (currentRod.StaticPosition.z - z) >
                    currentRod.SqrDistance)
                {//Distanced
                    if (currentRod.isRenderer == 1)
                    {
                        currentRod.isRenderer = 0;
                        currentRod.Renderer.enabled = false;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.isRenderer = 1;
                        currentRod.Renderer.enabled = true;
                    }
                }


            currentRod = objs[i--];                
                if ((currentRod.StaticPosition.x - x) * (currentRod.StaticPosition.x - x) +
                    (currentRod.StaticPosition.y - y) * (currentRod.StaticPosition.y - y) +
                    (currentRod.StaticPosition.z - z) * (currentRod.StaticPosition.z - z) >
                    currentRod.SqrDistance)
                {//Distanced
                    if (currentRod.isRenderer == 1)
                    {
                        currentRod.isRenderer = 0;
                        currentRod.Renderer.enabled = false;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.isRenderer = 1;
                        currentRod.Renderer.enabled = true;
                    }
                }


            // Tenth copy; after it, i has moved ten places lower than at the start of the pass.
            currentRod = objs[i--];                
                if ((currentRod.StaticPosition.x - x) * (currentRod.StaticPosition.x - x) +
                    (currentRod.StaticPosition.y - y) * (currentRod.StaticPosition.y - y) +
                    (currentRod.StaticPosition.z - z) * (currentRod.StaticPosition.z - z) >
                    currentRod.SqrDistance)
                {//Distanced
                    if (currentRod.isRenderer == 1)
                    {
                        currentRod.isRenderer = 0;
                        currentRod.Renderer.enabled = false;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.isRenderer = 1;
                        currentRod.Renderer.enabled = true;
                    }
                }
            }

            // Tail loop for indices remainsObjs down to 0; it does nothing when remainsObjs is -1.
            i = remainsObjs;
            while (i >= 0)
            {                
                currentRod = objs[i];
                i--;
                tmpV3 = currentRod.StaticPosition;
                // Same distance test with the subtraction reversed, which gives the same squares.
                if ((x - tmpV3.x) * (x - tmpV3.x) +
                    (y - tmpV3.y) * (y - tmpV3.y) +
                    (z - tmpV3.z) * (z - tmpV3.z) > currentRod.SqrDistance)
                {//Distanced
                    if (currentRod.isRenderer == 1)
                    {
                        // Here the renderer is switched before the flag, the reverse of the
                        // unrolled blocks, with the same outcome.
                        currentRod.Renderer.enabled = false;
                        currentRod.isRenderer = 0;
                    }
                }
                else
                {//Visible
                    if (currentRod.isRenderer == 0)
                    {
                        currentRod.Renderer.enabled = true;
                        currentRod.isRenderer = 1;
                    }
                }
            }
        }
    }

}
