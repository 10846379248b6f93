/*
 * Moves a walker along lane points through its ImprovedAICharacterControl: each time the AI
 * reaches its target while enabled, GoNext steps Info.curPoint one point in the travel direction
 * and, at a lane end, jumps to a random linked lane or turns back. Info holds the lane, point
 * index and direction, and the spawner sets it before use. IgnoreWalking makes GoNext,
 * MoveNearLane and Retreat do nothing.
 */
using UnityEngine;



[RequireComponent(typeof (ImprovedAICharacterControl))]
public class WlkrMainCtrl : MonoBehaviour
{
	[HideInInspector] public ImprovedAICharacterControl AI;
	[HideInInspector] public WalkerDirectionInfo Info;
	[HideInInspector] public bool IgnoreWalking=false;

	LaneController lc;


	protected virtual void Awake()
	{
		AI = GetComponent<ImprovedAICharacterControl>();
	}


	protected virtual void OnEnable()
	{
		AI.WasReachedTarget += GoNext;
	}



	protected virtual void OnDisable()
	{
		AI.WasReachedTarget -= GoNext;
	}


	/// <summary>
	/// Picks a random spot on the segment from curPoint toward the next point in the travel
	/// direction, or curPoint itself at the lane's last point that way; rand 0.25 between (0,0,0)
	/// and (8,0,0) gives (2,0,0).
	/// </summary>
	public Vector3 GetPseudoPointClosestToCurrent()
	{
		lc = Info.lane;
		Vector3 point1, point2;

		int curPoint = Info.curPoint;
		if (Info.inverseDirection)
		{
			if (curPoint == 0)
			{
				return lc.points[0];
			}
			point1 = lc.points[curPoint];
			point2 = lc.points[curPoint - 1];
		}
		else
		{
			if (curPoint == lc.CountPoints - 1)
			{
				return lc.points[lc.CountPoints - 1];
			}
			point1 = lc.points[curPoint];
			point2 = lc.points[curPoint + 1];
		}

		float rand = Random.Range(0.0f, 1.0f);
		point1.x = point1.x + rand * (point2.x - point1.x);
		point1.y = point1.y + rand * (point2.y - point1.y);
		point1.z = point1.z + rand * (point2.z - point1.z);
		return point1;
	}



	public Vector3 GetClosestPseudoPoint(Vector3 Cur)
	{
		lc = Info.lane;
		Vector3 V, W, Proj, A, B;

		int curPoint = Info.curPoint;
		if (Info.inverseDirection)
		{
			if (curPoint == 0)
			{
				return lc.points[0];
			}
			A = lc.points[curPoint];
			B = lc.points[curPoint - 1];
		}
		else
		{
			if (curPoint == lc.CountPoints - 1)
			{
				return lc.points[lc.CountPoints - 1];
			}
			A = lc.points[curPoint];
			B = lc.points[curPoint + 1];
		}

		V.x = B.x - A.x;
		V.y = B.y - A.y;
		V.z = B.z - A.z;
		W.x = A.x - Cur.x;
		W.y = A.y - Cur.y;
		W.z = A.z - Cur.z;

		float c1 = (W.x * V.x + W.y * V.y + W.z * V.z);
		float c2 = -(1 / (V.x * V.x + V.y * V.y + V.z * V.z));

		// b is where Cur projects onto segment A to B, clamped to 0..1: A=(0,0,0), B=(10,0,0),
		// Cur=(4,3,0) gives c1=-40, c2=-0.01, b=0.4 and (4,0,0).
		float b = c1 * c2;

		if (b < 0)
		{
			Proj = A;
		}
		else if (b > 1)
		{
			Proj = B;
		}
		else
		{
			Proj.x = A.x + b * V.x;
			Proj.y = A.y + b * V.y;
			Proj.z = A.z + b * V.z;
		}
		return Proj;
	}


	public void MoveNearLane()
	{
		if (IgnoreWalking)
		{
			return;
		}


		Vector3 pos = AI.Character.TF.position;
		Info.curPoint = MTLCtrlN.I.GetClosestPoint(pos, out Info.lane);
		// The direction is a coin flip, and the target is the projection of the walker's position
		// onto the segment from the closest point in that direction.
		Info.inverseDirection = Random.Range(0, 2) == 0;

		AI.SetTarget(GetClosestPseudoPoint(pos));
	}


	public void Retreat(Vector3 pos)
	{
		if (IgnoreWalking)
		{
			return;
		}


		lc = Info.lane;
		// A walker off the lanes (a gang member at its base) flees to the nearest one.
		if (lc == null)
		{
			MoveNearLane();
			return;
		}
		Vector3 curPos = AI.Character.TF.position;
		Vector3 targetPos = lc.points[Info.curPoint];

		// A positive dot product means the threat at pos lies on the same side as the current
		// target, so the walker turns around and steps on.
		if (((pos.x - curPos.x) * (targetPos.x - curPos.x) + (pos.y - curPos.y) * (targetPos.y - curPos.y) + (pos.z - curPos.z) * (targetPos.z - curPos.z)) > 0)
		{
			Info.inverseDirection = !Info.inverseDirection;
			GoNext();
		}
	}


	public void GoNext()
	{
		if (IgnoreWalking)
		{
			return;
		}


		lc = Info.lane;
		// A walker placed off the lanes (a cop spawned at a point) first joins the nearest one.
		if (lc == null)
		{
			MoveNearLane();
			return;
		}

		if (Info.inverseDirection)
		{
			if (Info.curPoint == 0)
			{
				int lft = lc.lanesFromStart.Length;
				if (lft > 0)
				{
					LaneController.LaneToLane ltl = lc.lanesFromStart[Random.Range(0, lft)];

					lc = ltl.targetLane;
					Info.curPoint = ltl.NumTargetPoint;

					// Arriving at a linked lane's first point switches to forward travel; any
					// other arrival point keeps moving toward lower indices.
					if (Info.curPoint == 0)
					{
						Info.inverseDirection = false;
					}
				}
				else
				{
					// A dead end at index 0 reverses the walker toward point 1.
					Info.inverseDirection = false;
					Info.curPoint++;
				}
			}
			else
			{
				Info.curPoint--;
			}

		}
		else
		{
			if (Info.curPoint == lc.CountPoints - 1)
			{
				int lft = lc.lanesFromEnd.Length;
				if (lft > 0)
				{
					LaneController.LaneToLane ltl = lc.lanesFromEnd[Random.Range(0, lft)];

					lc = ltl.targetLane;
					Info.curPoint = ltl.NumTargetPoint;

					if (Info.curPoint == lc.CountPoints - 1)
					{
						Info.inverseDirection = true;
					}
				}
				else
				{
					Info.inverseDirection = true;
					Info.curPoint--;
				}
			}
			else
			{
				Info.curPoint++;
			}
		}

		// lc may now be a linked lane, so it is written back before the new target is set.
		Info.lane = lc;
		AI.SetTarget(lc.points[Info.curPoint]);
	}
}
