/*
 * Holds a maximum speed and an end-of-track flag for a waypoint.
 */
using UnityEngine;

public class WayPointInfo : MonoBehaviour
{

    public float maxSpeed;
    public bool trackEnd = false;
}
