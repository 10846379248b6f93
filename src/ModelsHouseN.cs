/*
 * House-side wrappers around the weapon, cloth and car models. Each constructor sets the kind,
 * runs the base Init to fill ID, Name and SubType from static data, and marks the model available
 * and visible. Status is Unavailable when Available is 0, Used when IsUsed says so, and CanUse
 * otherwise. Select acts only when CanSelect allows it.
 */
using System;
using UnityEngine;

public class HouseWeapon : WeaponModel, IHouseModel {
    #region TEMPLATE METHODS
    public HouseWeapon(WeaponsKinds type) {
        Type = type;
        Init();
        Available = Visible = 1;
    }
    #endregion

    #region IHouseModel
    /// <summary>
    /// Weapons can only be selected with state true while in CanUse; Select then returns true
    /// without calling anything else.
    /// </summary>
    public Boolean CanSelect(Boolean state) {
        return (GetStatus() == StatusModelHouse.CanUse) && state;
    }

    public Boolean Select(Boolean state) {
        if (CanSelect(state)) {
            return true;
        }
        return false;
    }

    public StatusModelHouse GetStatus() {
        if (Available == 0) {
            return StatusModelHouse.Unavailable;
        } else if (IsUsed()) {
            return StatusModelHouse.Used;
        }
        return StatusModelHouse.CanUse;
    }

    public Boolean IsUsed() {
        // A weapon counts as used when the player's weapon control reports that kind as available.
        return PlCtrl.I.ControlWeapon.AvailableWeapon(Type);
    }


    Model IHouseModel.GetModel { get { return GetModel; } }
    #endregion
}

public class HouseCloth : ClothModel, IHouseModel {

    #region TEMPLATE METHODS
    public HouseCloth(ClothKinds type) {
        Type = type;
        Init();
        Available = Visible = 1;
    }
    #endregion

    #region IHouseModel
    public Boolean CanSelect(Boolean state) {
        StatusModelHouse status = GetStatus();
        // Clothes can be put on while CanUse and taken off while Used: state false on a worn item
        // passes, and state true on a worn item fails.
        return (state && status == StatusModelHouse.CanUse) || (status == StatusModelHouse.Used && !state);
    }

    public Boolean Select(Boolean state) {
        if (CanSelect(state)) {
            // The same flag goes to SetInSlot, so true dresses the item and false takes it off.
            ClCtrlN.I.SetInSlot(Type, state);
            return true;
        }
        return false;
    }

    public StatusModelHouse GetStatus() {
        if (Available == 0) {
            return StatusModelHouse.Unavailable;
        } else if (IsUsed()) {
            return StatusModelHouse.Used;
        }
        return StatusModelHouse.CanUse;
    }

    public Boolean IsUsed() {
        return ClCtrlN.I.GetClothDressStatus(Type);
    }

    Model IHouseModel.GetModel{get{return GetModel;}}
    #endregion
}

public class HouseCar : CarModel, IHouseModel {

    #region TEMPLATE METHODS
    public HouseCar(CarsKinds type, Int32 slotID) {
        Type = type;
        Init();
        // The garage slot replaces the table ID set by Init; GetObject and UnpackCar then look the
        // car up by this slot.
        ID = slotID; // INST+ID=НЕУНИКАЛЬНЫЙ!!!
        Available = Visible = 1;
    }
    #endregion

    #region CLASS METHODS
    public override GameObject GetObject() {
        return GarCtrlNN.I.CreateModelVehicleFromGarage(ID);
    }
    #endregion

    #region IHouseModel
    public Boolean CanSelect(Boolean state) {
        return (GetStatus() == StatusModelHouse.CanUse) && state;
    }

    public Boolean Select(Boolean state) {
        if (CanSelect(state)) {
            GarCtrlNN.I.UnpackCar(ID);
            return true;
        }
        return false;
    }

    public StatusModelHouse GetStatus() {
        if (Available == 0) {
            return StatusModelHouse.Unavailable;
        } else if (IsUsed()) {
            return StatusModelHouse.Used;
        }
        return StatusModelHouse.CanUse;
    }

    public Boolean IsUsed() {
        // Cars are never reported as used, so any available car has status CanUse.
        return false;
    }

    Model IHouseModel.GetModel { get { return GetModel; } }
    #endregion
}
