using UnityEngine;

/// <summary>
/// The home storage: the sections that keep what the player has bought.
/// </summary>
public class CtrlHouseN : MonoBehaviour
{
    public static CtrlHouseN I;

    public ControllerHouseClothes Clothes;
    public ControllerHouseWeapons Weapons;

    void Awake()
    {
        I = this;
    }

    /// <summary>
    /// The storage holds what the saved data own: the clothes bought and the weapons with ammo.
    /// </summary>
    void Start()
    {
        foreach (var cloth in StaticData.PD.Clothes)
            if (cloth.Value == 1)
                Clothes.AddItem((ClothKinds)cloth.Key);
        for (int i = 0; i < StaticData.PD.CountAmmoWeapons.Length; i++)
            if (StaticData.PD.CountAmmoWeapons[i] > 0)
                Weapons.AddItem((WeaponsKinds)i);
    }
}
