/*
 * Once this object's FixedJoint is gone, spawns the fountain prefab here and removes this script,
 * so the fountain spawns only once.
 */
using UnityEngine;

// Create fountain
public class GdrntScr : MonoBehaviour {

	public Transform fontan; // rigidbody fontan
	
	void Update () {

		if(GetComponent<FixedJoint>() == null)
		{
            Instantiate(fontan, transform.position, fontan.rotation); // create fontai
			Destroy(this);
		}
	}
}
