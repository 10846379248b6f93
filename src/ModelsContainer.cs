/*
 * Empty component type, referenced as the car container by CrShCtrlN.
 */
using UnityEngine;

public class ModelsContainer : MonoBehaviour
{
}
