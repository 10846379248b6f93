/*
 * Singleton holding the texture pool; whichever instance runs Awake last becomes I.
 */
using UnityEngine;

public class ElterexTextures : MonoBehaviour
{
    public static ElterexTextures I;
    public Texture[] rend;

    private void Awake()
    {
        I = this;
    }
}
