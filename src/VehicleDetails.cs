using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vehicle's details: its size, its doors and the characters inside it, its body and colour,
/// and what it may be used for (seating, targeting, the garage). VechInfN.DetailsVehicle and
/// AboutCar.Details are this component.
/// </summary>
public class VehicleDetails : MonoBehaviour
{
    /// <summary>
    /// The vehicle's size; measured from its colliders when left zero.
    /// </summary>
    [SerializeField] Vector3 size;
    /// <summary>
    /// Where a character walks to get in; the vehicle's own place when there are none.
    /// </summary>
    public Transform[] Entrances = new Transform[0];
    public Renderer ModelRenderer;
    public bool BlockSeat;
    /// <summary>
    /// Not offered as a target to the player's aim.
    /// </summary>
    public bool BlockHowTarget;
    public bool BlockEnterToGarage;

    /// <summary>
    /// For a vehicle that starts (true) or stops (false) chasing the player.
    /// </summary>
    public event Action<bool> OnChangeChasePlayer;

    readonly List<GameObject> passengers = new List<GameObject>();

    public Vector3 SizeVeh
    {
        get
        {
            if (size == Vector3.zero)
            {
                Collider[] colliders = GetComponentsInChildren<Collider>();
                if (colliders.Length > 0)
                {
                    Bounds bounds = colliders[0].bounds;
                    for (int i = 1; i < colliders.Length; i++)
                        bounds.Encapsulate(colliders[i].bounds);
                    size = bounds.size;
                }
                if (size == Vector3.zero)
                    size = new Vector3(2f, 1.5f, 4.5f);
            }
            return size;
        }
    }

    public bool HasPassengers { get { return passengers.Count > 0; } }

    /// <summary>
    /// The entrance nearest to who.
    /// </summary>
    public bool TryGetEntrance(Transform who, out Transform entrance)
    {
        entrance = transform;
        float best = float.MaxValue;
        for (int i = 0; i < Entrances.Length; i++)
        {
            if (Entrances[i] == null) continue;
            float d = (Entrances[i].position - who.position).sqrMagnitude;
            if (d < best)
            {
                best = d;
                entrance = Entrances[i];
            }
        }
        return entrance != null;
    }

    /// <summary>
    /// Seats the character: it rides hidden inside, as a child of the vehicle.
    /// </summary>
    public bool AddPassenger(GameObject passenger)
    {
        if (BlockSeat || passenger == null || passengers.Contains(passenger)) return false;

        passengers.Add(passenger);
        Transform ptf = passenger.transform;
        ptf.SetParent(transform, true);
        ptf.localPosition = Vector3.zero;
        passenger.SetActive(false);
        return true;
    }

    /// <summary>
    /// Puts a passenger down at the entrance nearest to it, or beside the vehicle; who takes it
    /// out unparents and shows it.
    /// </summary>
    public bool ExitPass(GameObject passenger)
    {
        if (!passengers.Remove(passenger)) return false;

        Transform tf = transform;
        Transform ptf = passenger.transform;
        Transform door;
        if (Entrances.Length > 0 && TryGetEntrance(ptf, out door) && door != tf)
            ptf.position = door.position;
        else
            ptf.position = tf.position - tf.right * (SizeVeh.x * 0.5f + 0.7f);
        Vector3 look = tf.forward;
        look.y = 0f;
        if (look != Vector3.zero)
            ptf.rotation = Quaternion.LookRotation(look);
        return true;
    }

    /// <summary>
    /// Everyone gets out; a character that boarded through its own getting-in control gets out
    /// through it, so its leaving is announced.
    /// </summary>
    public void KickAllPassengers()
    {
        VechInfN vehicle = GetComponent<VechInfN>();
        GameObject[] inside = passengers.ToArray();
        for (int i = 0; i < inside.Length; i++)
        {
            GameObject passenger = inside[i];
            CharAbout character = passenger.GetComponent<CharAbout>();
            if (character != null && character.GetCarControl != null && vehicle != null && character.GetCarControl.GetCurrentVehicle() == vehicle)
            {
                character.GetCarControl.GetOutOfVehicle();
            }
            else if (ExitPass(passenger))
            {
                passenger.transform.SetParent(null, true);
                passenger.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Paints the body one of the colours listed for this car.
    /// </summary>
    public void ChangeRandomColor()
    {
        RandVechCol colour = ModelRenderer != null ? ModelRenderer.GetComponent<RandVechCol>() : null;
        if (colour != null)
            colour.Set(false, colour.BaseColor);
    }
}
