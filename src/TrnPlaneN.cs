/*
 * Reads the terrain splat weights under a world position and picks the dominant texture layer.
 */
using UnityEngine;

public class TrnPlaneN : MonoBehaviour
{
    //получаем кол-во текстурМИКС и их значения
    public static float[] GetTextureMix(Vector3 worldPos)
    {
        Terrain terrain = Terrain.activeTerrain;
        TerrainData terrainData = terrain.terrainData;
        Vector3 terrainPos = terrain.transform.position;
        // определим координаты контрольной точки на карте
        int mapX = (int)(((worldPos.x - terrainPos.x) / terrainData.size.x) * terrainData.alphamapWidth);
        int mapZ = (int)(((worldPos.z - terrainPos.z) / terrainData.size.z) * terrainData.alphamapHeight);
        //Контролнусть текстуры тайла
        float[,,] splatmapData = terrainData.GetAlphamaps(mapX, mapZ, 1, 1);
        //Кол-во текстурМИКС
        float[] cellMix = new float[splatmapData.GetUpperBound(2) + 1];

        for (int n = 0; n < cellMix.Length; n++)
        {
            cellMix[n] = splatmapData[0, 0, n];
        }
        return cellMix;
    }

    //получение номера текстуры для имеющихся мировых коорбдинат
    public static int GetMainTexture(Vector3 worldPos)
    {
        float[] mix = GetTextureMix(worldPos);
        float maxMix = 0;
        int maxIndex = 0;
        // loop through each mix value and find the maximum
        for (int n = 0; n < mix.Length; n++)
        {
            // Strict comparison keeps the lowest index on ties, and all-zero weights return 0.
            if (mix[n] > maxMix)
            {
                maxIndex = n;
                maxMix = mix[n];
            }
        }
        return maxIndex;
    }
}
