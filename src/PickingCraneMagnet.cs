/*
 * Passes Box-tagged trigger hits to the PickingCrane, which is looked up in the parents if
 * unassigned, and calls Drop when a joint here breaks.
 */
using UnityEngine;


public class PickingCraneMagnet : MonoBehaviour {

	[SerializeField] private PickingCrane crane;
	// Use this for initialization
	void Start ()
	{
		if(crane == null)
			crane = transform.GetComponentInParent<PickingCrane>();
	}

	void OnTriggerEnter(Collider col)
	{
		if(!col.CompareTag("Box")) return;
		crane.MagnetInteraction(col.GetComponentInParent<Rigidbody>());
	}

	void OnJointBreak(float breakForce)
	{
		crane.Drop();
	}
}
