/*
 * Moves this object toward a target after InitScr sets it, and destroys the object once the target
 * is gone.
 */
using UnityEngine;

public class IconFollower : MonoBehaviour {
	//Class for help Weapon_Ready arrow
	public Transform followTarget;
	private Transform it;
	
	bool initDone = false;
	
	public void InitScr(Transform tf)
	{
		followTarget = tf;
		it = GetComponent<Transform>();
		it.position = followTarget.position;
		
		initDone = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!initDone)
		{
			return;
		}
		
		if (followTarget==null)
		{
			Destroy(this.gameObject);
			return;
		}
		
		// At most 3 units per frame, not scaled by frame time.
		it.position = Vector3.MoveTowards(it.position, followTarget.position,3);
	}
}
