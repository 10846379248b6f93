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
}
