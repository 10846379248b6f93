// Stand-in for the promo SDK (a cross-promotion plug-in) that can't be had here. GameController only
// asks whether its instance exists; the SDK's component sets it when a scene holds one.
using UnityEngine;

public class PromoSDK : MonoBehaviour
{
    public static PromoSDK I;

    void Awake()
    {
        I = this;
    }
}
