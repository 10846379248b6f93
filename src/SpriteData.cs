/*
 * Holds sprites set in the Inspector and publishes the last awakened instance through the static
 * I, so other code can reach them.
 */
using UnityEngine;

public class SpriteData : MonoBehaviour
{
    public static SpriteData I;

    public Sprite AdVideoWatch;
    public Sprite Restart;
    public Sprite BonusCar;

    public Sprite Health;
    public Sprite Armor;
    public Sprite Money;
    public Sprite Gems;
    public Sprite House;//магазин оружия, парикмахерская, одежды...
    public Sprite[] Shops;

    void Awake()
    {
        SpriteData.I = this;
    }
}
