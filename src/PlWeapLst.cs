/*
 * Keeps the player's weapon property components and looks owned weapons up by kind.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlWeapLst : MonoBehaviour {
    [Header("Properties weapons: ")]
    public PropertiesWeapon[] PW;
    public Dictionary<int, PropertiesWeapon> PlayerWeapons = new Dictionary<int, PropertiesWeapon>();
    /// <summary>
    /// Hides every configured weapon object.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < PW.Length; i++)
            PW[i].gameObject.SetActive(false);
    }
    public void BuyWeapon(WeaponsKinds weaponKind)
    {
        for (int i = 0; i < PlayerWeapons.Count; i++)
            if (PlayerWeapons[i].Type == weaponKind)
            {
            }
    }
    /// <summary>
    /// Linear search that indexes PlayerWeapons by the loop counter, so it expects keys 0 to
    /// Count-1; returns null when no weapon has the kind.
    /// </summary>
    public PropertiesWeapon GetWeaponByKind(WeaponsKinds weaponKind)
    {
        for (int i = 0; i < PlayerWeapons.Count; i++)
            if (PlayerWeapons[i].Type == weaponKind)
                return PlayerWeapons[i];
        return null;
    }
}
