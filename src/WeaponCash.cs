using UnityEngine;

/// <summary>
/// Ammo dropped on the ground: the player who walks over it gets ammo for that weapon kind.
/// </summary>
public class WeaponCash : DropObject
{
    public WeaponsKinds TypeWeapon;
    public int ammo = 30;

    protected override void EnterToTrigger(GameObject sender)
    {
        Burn(false);
        PlCtrl.I.ControlWeapon.AddWeaponAmmo(TypeWeapon, ammo);
        Destroy(gameObject);
    }
}
