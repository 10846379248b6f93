/*
 * Spawns money or weapon pickups on the ground. Both methods lift pos to the raycast ground height
 * plus 0.5 and write it back through ref, so callers see the new height.
 */
using UnityEngine;

public class DropObjects
{
    public static void DropGun(WeaponsKinds type, int ammo, ref Vector3 pos) {
        pos.y = ControllerTerrain.GetHeightByRaycast(ref pos) + 0.5f;
        WeaponCash cash = (Object.Instantiate(PrefabsData.Get("PistolCash"), pos, Quaternion.identity) as GameObject).GetComponent<WeaponCash>();
        if (cash != null) {
            cash.LifeTime = Random.Range(15.0f, 20.0f);
            cash.TypeWeapon = type;
            // A negative ammo or count keeps the prefab's own value, and pickups last 15 to 20
            // seconds.
            cash.ammo = ammo < 0 ? cash.ammo : ammo;
            cash.Burn(true);
        }
    }
    
    public static void DropMoney(int count, ref Vector3 pos) {
        pos.y = ControllerTerrain.GetHeightByRaycast(ref pos) + 0.5f;
        MoneyCash cash = (Object.Instantiate(PrefabsData.Get("Money"), pos, Quaternion.identity) as GameObject).GetComponent<MoneyCash>();
        if (cash != null) {
            cash.LifeTime = Random.Range(15.0f, 20.0f);
            cash.CountMoney = count < 0 ? cash.CountMoney : count;
            cash.Burn(true);
        }
    }
}
