/*
 * Copies the chosen position and rotation axes from Target onto this object every frame, and
 * leaves the other axes at the values captured in Awake.
 */
using UnityEngine;

public class FollowTargetInUpdate : MonoBehaviour
{
	public bool CopyPosX = false;
	public bool CopyPosZ = false;
	public bool CopyPosY = false;
	public bool CopyRotX = false;
	public bool CopyRotY = false;
	public bool CopyRotZ = false;
	public Transform Target;
	Transform thisTrans;
	Vector3 pos;
	Vector3 rot;

	void Awake () 
	{
		thisTrans=transform;
		// pos and rot keep their Awake values on any axis that is never copied.
		pos = thisTrans.position;
		rot = thisTrans.eulerAngles;
	}
	
	void Update () 
	{
		// When all three flags are set, the whole position is copied; any partial set is merged
		// into pos.
		if ( CopyPosX && CopyPosY && CopyPosZ) 
			thisTrans.position=Target.position;
		else if (CopyPosX ||CopyPosY ||CopyPosZ ) 
		{
			var targP = Target.position;
			if(CopyPosX)
				pos.x = targP.x;
			if(CopyPosY)
				pos.y = targP.y;
			if(CopyPosZ)
				pos.z = targP.z;
			thisTrans.position=pos;
		}
		// A full rotation copy uses the quaternion, while a partial copy goes through Euler
		// angles.
		if(CopyRotX && CopyRotY && CopyRotZ)
			thisTrans.rotation=Target.rotation;
		else if (CopyRotX ||CopyRotY ||CopyRotZ ) 
		{
			var targR = Target.eulerAngles;
			if(CopyRotX)
				rot.x= targR.x;
			if(CopyRotY)
				rot.y = targR.y;
			if(CopyRotZ)
				rot.z = targR.z;
			thisTrans.eulerAngles=rot;
		}
	}  
}
