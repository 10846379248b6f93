/*
 * Steers the car component on this object along the ordered Points chain. Start takes the point
 * nearest the car as Prev and the next one as Cur; Update shifts that pair forward or back as the
 * car passes them, then steers by where Cur lies sideways and eases the gas as steering grows.
 */
using UnityEngine;

public class TstWpN : MonoBehaviour
{
	public Transform[] Points;
	public Transform Prev;
	public Transform Cur;
	public Transform Next;

	private int currP;
	private int prevPos;
	private int nextPos;

	private CarCtrlStyleTGA car;


	private void Start()
	{
		car = GetComponent<CarCtrlStyleTGA>();

		float dist = float.MaxValue;
		int ind = 0;
		for (int i = 0; i < Points.Length; i++)
		{
			if ((Points[i].position - transform.position).sqrMagnitude < dist)
			{
				dist = (Points[i].position - transform.position).sqrMagnitude;
				ind = i;
			}
		}

		// A nearest point that is last becomes Cur instead, so Cur stays in range: with 5 points
		// and index 4 nearest, Prev is 3 and Cur is 4.
		if (ind + 1 == Points.Length)
		{
			ind--;
		}
		prevPos = ind;
		currP = ind + 1;
		Cur = Points[currP];
		Prev = Points[prevPos];
	}


	/// <summary>
	/// Returns the sideways part of the unit direction from the car to Cur, in car-local space; it
	/// is 0 when the car sits on Cur, which avoids dividing by zero.
	/// </summary>
	private float GetTargetPoint3()
	{
		Transform local = Cur;
		Vector3 pos;
		pos.x = local.position.x - transform.position.x;
		pos.y = local.position.y - transform.position.y;
		pos.z = local.position.z - transform.position.z;
		float dist = Mathf.Sqrt(pos.x * pos.x + pos.y * pos.y + pos.z * pos.z);
		if ((dist == 0.0f) || (dist < 0.001f))
		{
			return 0;
		}
		dist = 1.0f / dist;
		pos = transform.InverseTransformDirection(pos);
		Debug.DrawLine(transform.position, transform.position + pos * 10.0f, Color.cyan);
		pos.x *= dist;
		pos.y *= dist;
		pos.z *= dist;
		return pos.x;
	}


	private void Update()
	{
		Debug.DrawLine(Prev.position, Cur.position, Color.blue);
		Debug.DrawLine(transform.position, Cur.position, Color.red);

		float prevCur = (Prev.position - Cur.position).sqrMagnitude;
		float currPl = (transform.position - Cur.position).sqrMagnitude;
		float prevPl = (transform.position - Prev.position).sqrMagnitude;

		// Squared distances: with Prev and Cur 10 apart, a car 10.5 from Prev and 1.5 from Cur
		// (under 2) advances the pair.
		if (prevPl > prevCur && currPl < 4.0f)
		{
			if (currP + 1 != Points.Length)
			{
				prevPos = currP;

				currP++;
				Cur = Points[currP];
				Prev = Points[prevPos];
			}
		}
		else if (prevPl < prevCur && currPl > prevCur)
		{
			// The car is nearer Prev than the segment's length yet farther from Cur than that, so
			// it has dropped behind Prev; step back unless Prev is first.
			if (prevPos - 1 != -1)
			{
				currP = prevPos;

				prevPos--;
				Cur = Points[currP];
				Prev = Points[prevPos];
			}
		}




		car.steerInput = GetTargetPoint3();

		if (car.steerInput < -1)
		{
			car.steerInput = -1;
		}
		else if (car.steerInput > 1)
		{
			car.steerInput = 1;
		}


		// Gas drops from 1 straight ahead to 0.75 at full lock; steering 0.8 gives 0.8.
		car.gasInput = 1 - 0.25f * (car.steerInput > 0 ? car.steerInput : -car.steerInput);
	}
}
