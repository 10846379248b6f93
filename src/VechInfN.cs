using UnityEngine;

/// <summary>
/// What a vehicle shows the rest of the game: its object and transform, its kind, its details
/// (size, doors, passengers) and its life. The parts are looked up once, when first asked for.
/// </summary>
public class VechInfN : MonoBehaviour
{
    /// <summary>
    /// The kind of vehicle. TipVehN and HFCarState name the same kind for the missions.
    /// </summary>
    public enum VechType
    {
        Car,
    }

    public VechType VehicleType = VechType.Car;

    GameObject go;
    Transform tf;
    VehicleDetails details;
    CrLScrN life;

    public GameObject GO { get { if ((object)go == null) go = gameObject; return go; } }
    public Transform TF { get { if ((object)tf == null) tf = transform; return tf; } }
    public VehicleDetails DetailsVehicle { get { if ((object)details == null) details = GetComponent<VehicleDetails>(); return details; } }
    public CrLScrN LifeControlVehicle { get { if ((object)life == null) life = GetComponent<CrLScrN>(); return life; } }
}
