using UnityEngine;

public class ElterexRandTextureSet : MonoBehaviour
{
    Renderer rend;

    private void Awake()
    {
        rend = GetComponent<Renderer>();
        // The index runs from 0 to 12, so ElterexTextures needs at least 13 textures and has to
        // Awake first.
        rend.material.mainTexture = ElterexTextures.I.rend[Random.Range(0, 13)];
    }
}
