/*
 * Drives a turning crane arm with a magnet on a rope. Arrow keys turn the shoulder and raise or
 * lower the magnet, Space releases the cargo, and Reset steers both back to the start angle and to
 * upPos. MagnetInteraction starts Tractorize, which pulls the rigidbody under the magnet over a
 * quarter second while control is blocked, then holds it with a FixedJoint. Drop destroys that
 * joint and starts Malfunction, which refuses new pickups for one second. Each Update rereads
 * currAngle and currPos from the transforms before Move changes them.
 */
using UnityEngine;
using System.Collections;

public class PickingCrane : MonoBehaviour
{
	private bool blockControl = false;
	private bool blockTracking = false;
	public float upPos;
	public float downPos = 0.5f;
	private float currAngle;
	private float currPos;
	private float startAngle;
	private bool isResetting = false;
	public float MagnetHeight = 0;
	[SerializeField] private float rotSpeed=120f;
	[SerializeField] private float drawSpeed=0.5f;
	[SerializeField] private float vertSpeed=3f;
	[SerializeField] private Transform shoulder;
	[SerializeField] private Transform elbow;
	[SerializeField] private Transform ankle;
	[SerializeField] private Transform rope;
	[SerializeField] private Transform magnet;
	[SerializeField] private Rigidbody currCargo;
	[SerializeField] private Collider mCol;
	[SerializeField] private Mesh mMesh;
	private FixedJoint link;

	public event UnityEngine.Events.UnityAction OnPickedUp;
	public event UnityEngine.Events.UnityAction OnDropped;

	private static Vector3 vRight = Vector3.right;
	private static Vector3 vUp = Vector3.up;
	private static Vector3 vForw = Vector3.forward;

	void Start() 
	{
		currPos = magnet.localPosition.y;
		MagnetHeight = currPos;
		startAngle = currAngle = shoulder.localRotation.eulerAngles.y;
	}

	void Update()
	{
		currAngle = shoulder.localRotation.eulerAngles.y;
		currPos = magnet.localPosition.y;
		MagnetHeight = currPos;

		if(!isResetting)
		{
			if(!blockControl)
			{
				if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow))
				{
					// Up gives draw 1 and raises the magnet toward upPos, and Down gives -1. Right
					// and Left turn by +1 and -1. Up or Right wins when both keys of a pair are
					// held.
					Move(Input.GetKey(KeyCode.UpArrow) ? 1f : (Input.GetKey(KeyCode.DownArrow) ? -1f : 0), Input.GetKey(KeyCode.RightArrow) ? 1f : (Input.GetKey(KeyCode.LeftArrow) ? -1f : 0));
				}
				if(Input.GetKey(KeyCode.Space))
				{
					Drop();
				}
			}
		}
		else
		{
			// Goes on while the arm is off its start angle or the magnet below upPos; once both are
			// back, isResetting is cleared and control returns.
			if(currAngle - startAngle > 0.01f || currAngle - startAngle < -0.01f || currPos - upPos > 0.01f || currPos - upPos < -0.01f)
			{
				if (GetArrowDeviation() >= 180f && GetArrowDeviation() <= 359.5f)
				{
					// A deviation of 350 is 10 degrees short of the start, so the arm turns by
					// +0.2. Draw is at least 2, so the magnet always rises, and Move clamps it at
					// upPos.
					Move(Mathf.Max(2f, currPos - upPos), Mathf.Min(0.2f, GetArrowDeviation()));
				}
				else if (GetArrowDeviation() < 180f && GetArrowDeviation() >= 0.5f)
				{
					Move(Mathf.Max(2f, currPos - upPos), Mathf.Max(-0.2f, -GetArrowDeviation()));
				}
				else
				{
				// Within half a degree, the shoulder snaps straight to startAngle.
				shoulder.localRotation = Quaternion.Euler(0, startAngle, 0);
				Move(Mathf.Max(2f, currPos - upPos), 0f);
				}
			}
			else
				isResetting = false;
		} 
	}

	public void Drop()
	{
		if(currCargo == null)
			return;

		if(link)
			Destroy(link); //break the link..

		currCargo=null; //let go of cargo
		StartCoroutine("Malfunction"); // block tracking for a bit
	}

	public void Reset()
	{
		isResetting = true;
	}

	public void Move(float draw, float rot)
	{

		if(rot != 0) // ROTATION
		{
			// With rot 1, a 0.02 s frame and rotSpeed 120, the arm turns 2.4 degrees.
			currAngle += rot * Time.deltaTime * rotSpeed;
			shoulder.localRotation = Quaternion.Euler(0, currAngle, 0);
		}
		if(draw != 0) // Draw on verticaly
		{
			currPos += Time.deltaTime * vertSpeed * draw;
			// currPos is clamped to the range from downPos to upPos. The rope sits halfway along
			// it, its y scale follows that half-length, and its x and z scale stay 1.
			if(currPos > upPos) currPos = upPos;
			if(currPos < downPos) currPos = downPos;
			MagnetHeight = currPos;
			magnet.localPosition = currPos * vUp;
			rope.localPosition = (currPos * vUp) * 0.5f;
			rope.localScale = (Mathf.Abs(rope.localPosition.y / (1.0f + 2.110673f))) * vUp + vRight + vForw;
		}		
	}
		
	public void MagnetInteraction(Rigidbody rig)
	{
		if(blockTracking || currCargo != null || rig == null)
			return;

		currCargo = rig;

		StartCoroutine("Tractorize");
	}

	IEnumerator Tractorize()
	{
		blockControl = true; // block control

		//initialize parameters
		Vector3 startP = currCargo.transform.position;
		// The target is the magnet's position shifted to the bottom centre of mMesh's bounds, then
		// lowered by the cargo collider's half-height and offset by its centre of mass.
		Vector3 endP = magnet.position + (mMesh.bounds.center - mMesh.bounds.extents.y * vUp) - ((currCargo.GetComponent<Collider>().bounds.extents.y * vUp) + currCargo.centerOfMass);

		//store current state and set is to kinematic
		bool wereKin = currCargo.isKinematic;
		currCargo.isKinematic = true;
		float timePas = 0;
		// Lerp's t is timePas*4, so it reaches 1 at 0.25 s, and Lerp clamps any overshoot.
		while(timePas < 0.25f)
		{
			yield return null;
			timePas += Time.deltaTime;
			currCargo.transform.position = Vector3.Lerp(startP, endP, timePas * 4);
		}

		//create physical link between magnetic and box so that it is moving behind the crane
		link = magnet.gameObject.AddComponent<FixedJoint>();
		link.connectedBody = currCargo;
		// A 3 kg cargo gets a break force of 6000.
		link.breakForce = currCargo.mass / 1.0f * 2000f;

		//revery to the previous state
		currCargo.isKinematic = wereKin;
		blockControl = false; // enable control

		if(OnPickedUp != null)
			OnPickedUp();
	}

	public System.Collections.IEnumerator Malfunction()
	{
		blockTracking = true;
		yield return new WaitForSeconds(1);
		blockTracking = false;
	}

	public float GetMagnetHeight()
	{
		return currPos;
	}

	public float GetArrowDeviation() // angle to start
	{
		var temp = shoulder.localRotation.eulerAngles.y - startAngle; // angle to start
		// A shoulder at 10 with a start of 350 gives -340, which wraps to 20.
		if(temp < 0)
			temp = 360 + temp;

		return temp;
	}
}
