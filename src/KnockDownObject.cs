/*
 * Holds break force and torque settings; Awake does nothing.
 */
using UnityEngine;

public class KnockDownObject : MonoBehaviour
{
	[SerializeField] float BreakForce;
	[SerializeField] float BreakTorque;

	Collider thisCollider = null;


	private void Awake()
	{}
}
