/*
 * Gives ground heights from the scene's terrain. Awake caches the active terrain and sets its
 * pixel error. If no terrain exists, the ready flag stays false, and GetHeight falls back to
 * Terrain.activeTerrain or returns 0. GetHeightByRaycast then lowers the estimate to any collider
 * hit between the position and the terrain.
 */
using System;
using UnityEngine;

using Math = System.Math;

public class ControllerTerrain : MonoBehaviour
{
    public static ControllerTerrain I;
    public static Terrain CurrentTerrain;

    public float PixelError = 200;

    private static bool isInit;

    private void Awake()
    {
        I = this;

        if (Terrain.activeTerrains.Length == 0)
        {
            Debug.LogError(this.GetType() + " error: Terrain is no exist");
            return;
        }

        CurrentTerrain = Terrain.activeTerrain;
        CurrentTerrain.heightmapPixelError = PixelError;

        isInit = true;
    }

    private void OnDestroy()
    {
        // Static state is cleared so later calls do not use a destroyed terrain.
        isInit = false;
        CurrentTerrain = null;
    }

    public static float GetHeight(ref Vector3 pos)
    {
        float height = 0;
        if (!isInit)
        {
            Terrain terrain = Terrain.activeTerrain;
            if (terrain != null)
            {
                height = terrain.SampleHeight(pos);
            }
        } else height = CurrentTerrain.SampleHeight(pos);

        return height;
    }

    public static float GetHeightByRaycast(ref Vector3 pos)
    {
        float height = GetHeight(ref pos);

        // For pos.y 10 and terrain height 2, the ray is 8 units long; a roof hit at y 5 returns 5.
        float distance = Math.Abs(pos.y - height);
        var ray = new Ray(pos, TransEx.V3Down);

        RaycastHit hit;
        // A layer mask of -1 tests all layers, and trigger colliders are ignored.
        if (Physics.Raycast(ray, out hit, distance, -1, QueryTriggerInteraction.Ignore))
        {
            height = hit.point.y;
        }

        return height;
    }
}
