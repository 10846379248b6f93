using UnityEngine;

/// <summary>
/// The garage: the player's cars, one per slot (the slot ID is the index in Cars). A slot's car
/// can be shown as a model or taken out into the garage's zone; taking it out keeps it in the
/// garage.
/// </summary>
public class GarCtrlNN : MonoBehaviour
{
    public static GarCtrlNN I;

    public CarsKinds[] Cars;
    public InteractiveCarsStore CarsStore;//where the garage's cars are placed
    public int ZoneID;

    void Awake()
    {
        I = this;
    }

    /// <summary>
    /// A new copy of the slot's car model, as CarModel.GetObject makes it; the caller owns it.
    /// </summary>
    public GameObject CreateModelVehicleFromGarage(int slotID)
    {
        return Instantiate(StaticDataObjects.Cars.GetPrefab((int)Cars[slotID], 0));
    }

    /// <summary>
    /// Places the slot's car in the garage zone, clearing the zone first.
    /// </summary>
    public void UnpackCar(int slotID)
    {
        CarsStore.CreateCarInZone(ZoneID, Cars[slotID]);
    }
}
