/*
 * Concrete models for weapons, clothes and cars, each tied to a kind enum. Init looks up the kind
 * in its static table and copies ID, Name and SubType from it. ViewStats and GetObject read from
 * the same table; GetObject instantiates a new copy of a prefab on every call.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponModel : Model {
    public WeaponsKinds Type;

    #region CLASS METHODS
    public override Stats[] ViewStats() {
        return StaticDataObjects.Weapons.ViewStats(Type);
    }

    public override GameObject GetObject() {
        // Each call creates a new scene object from the prefab.
        return UnityEngine.Object.Instantiate(StaticDataObjects.Weapons.GetPrefab((Int32) Type, 1));
    }

    public override String GetCount() {
        // Only weapons show a count, taken from the player's ammo display; clothes and cars return
        // an empty string.
        return PlCtrl.I.ControlWeapon.ViewCountAmmo(Type);
    }

    public override void Init() {
        IdentifierClass item = StaticDataObjects.Weapons.GetInfo((Int32)Type);
        // ID comes from the static table entry, not from the enum value.
        ID = item.ID;
        Name = item.Name;
        SubType = item.Type;
    }
    #endregion
}

public class ClothModel : Model {
    public ClothKinds Type;

    #region CLASS METHODS
    public override Stats[] ViewStats() {
        return StaticDataObjects.Clothes.ViewStats(Type);
    }

    public override GameObject GetObject() {
        return UnityEngine.Object.Instantiate(StaticDataObjects.Clothes.GetPrefab((Int32) Type, 1));
    }

    public override String GetCount() {
        return String.Empty;
    }

    public override void Init() {
        IdentifierClass item = StaticDataObjects.Clothes.GetInfo((Int32)Type);
        ID = item.ID;
        Name = item.Name;
        SubType = item.Type;
    }
    #endregion
}

public class CarModel : Model {
    public CarsKinds Type;

    #region CLASS METHODS
    public override Stats[] ViewStats() {
        return StaticDataObjects.Cars.ViewStats(Type);
    }

    public override GameObject GetObject() {
        return UnityEngine.Object.Instantiate(StaticDataObjects.Cars.GetPrefab((Int32) Type, 0));
    }

    public override String GetCount() {
        return String.Empty;
    }

    public override void Init() {
        IdentifierClass item = StaticDataObjects.Cars.GetInfo((Int32)Type);
        ID = item.ID;
        Name = item.Name;
        SubType = item.Type;
    }
    #endregion
}
