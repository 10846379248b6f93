/*
 * Category containers for the house screens, one kind each for weapon subtypes, cloth subtypes and
 * car categories. Each constructor stores its enum and runs Init, which makes an empty model list
 * and reads ID and Name from the static data table. The category then starts unavailable and
 * hidden until Additem puts a first model into it. Additem skips duplicates: weapons and clothes
 * match by kind, cars by slot ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HouseWeaponCategory : TemplateCategory<HouseWeapon> {
    public WeaponsSubTypes Category;

    #region TEMPLATE METHODS
    public HouseWeaponCategory(WeaponsSubTypes category) {
        Category = category;
        Init();
        // Set to zero after Init, so a new category stays hidden and locked until it gets a model.
        Available = Visible = 0;
    }
    #endregion

    #region CLASS METHODS
    public override void Init() {
        Models = new List<HouseWeapon>(6);

        ID = (Int32)Category;
        IdentifierClass info = StaticDataObjects.Weapons.GetData(ID);
        Name = info.Name;
    }

    public void Additem(WeaponsKinds type) {
        // Duplicates are matched on Type, so a second copy of the same weapon kind is ignored.
        for (Int32 i = Models.Count - 1; i >= 0; i--) {
            if (Models[i].Type == type) {
                return;
            }
        }
        Models.Add(new HouseWeapon(type));
        // Both flags become 1 on any add that gets past the duplicate check; nothing here sets
        // them back to 0.
        Available = Visible = 1;

    }
    #endregion
}

public class HouseClothCategory : TemplateCategory<HouseCloth> {
    public ClothesSubTypes Category;

    #region TEMPLATE METHODS
    public HouseClothCategory(ClothesSubTypes category) {
        Category = category;
        Init();
        Available = Visible = 0;
    }
    #endregion

    #region CLASS METHODS
    public override void Init() {
        Models = new List<HouseCloth>(4);

        ID = (Int32)Category;
        IdentifierClass info = StaticDataObjects.Clothes.GetData(ID);
        Name = info.Name;
    }

    public void Additem(ClothKinds type) {
        for (Int32 i = Models.Count - 1; i >= 0; i--) {
            if (Models[i].Type == type) {
                return;
            }
        }
        Models.Add(new HouseCloth(type));
        Available = Visible = 1;
    }
    #endregion
}

public class HouseCarCategory : TemplateCategory<HouseCar> {
    public CategoryCar Category;

    #region TEMPLATE METHODS
    public HouseCarCategory(CategoryCar category) {
        Category = category;
        Init();
        Available = Visible = 0;
    }
    #endregion

    #region CLASS METHODS
    public override void Init() {
        Models = new List<HouseCar>(18);

        ID = (Int32)Category;
        IdentifierClass info = StaticDataObjects.Cars.GetData(ID);
        Name = info.Name;
    }
    /// <summary>
    /// Cars are matched on slot ID rather than kind, so two cars of the same kind in different
    /// slots are both kept.
    /// </summary>
    public void Additem(CarsKinds kind, Int32 slotID) {
        for (Int32 i = Models.Count - 1; i >= 0; i--) {
            if (Models[i].ID == slotID) {
                return;
            }
        }
        Models.Add(new HouseCar(kind, slotID));
        Available = Visible = 1;
    }
    #endregion
}
