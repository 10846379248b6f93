/*
 * Keeps a population of walkers around the player. Update moves walkers beyond RadiusDespawn into
 * DeactivePeople and, on a separate timer, fills up to a frame-rate-based cap by reusing
 * deactivated walkers first and spawning prefabs after, each placed on a random lane point that
 * NearPointRing finds in the ring between MinRadiusSpawn and MaxRadiusSpawn. Both lists are
 * mirrored by hand-kept counters, so every add or remove must adjust the matching count. The
 * squared radii are computed once in Awake, so later changes to the radius fields do not reach
 * them.
 */
using UnityEngine;
using System.Collections.Generic;



public sealed class WMetaCtrlN : MonoBehaviour
{
	public static WMetaCtrlN I;

	public int LocalMaxPeople = 10;

	public float MinRadiusSpawn = 30F;
	public float MaxRadiusSpawn = 40F;
	public float RadiusDespawn = 85F;

	public float DespawnTime = 1F;
	public float SpawnTime = 10F;

	float despawnTimer = 1;
	float spawnTimer;

	public bool IsSpawningOnDistance = true;
	public bool IsDespawningOnDistance = true;

	/// <summary>
	/// Squared radii and the inverse squared despawn radius, so distance checks compare squared
	/// lengths.
	/// </summary>
	float sqrLowDist;
	float sqrHighDist;
	float sqrDespawnDist;
	float invSqrDespawnDist;


	List<WalkerDirectionInfo> possiblePoints = new List<WalkerDirectionInfo>();
	/// <summary>
	/// Walker caps per frame-rate band, picked in Update and then lowered to LocalMaxPeople if
	/// above it.
	/// </summary>
	const short peopleFps0_10 = 5;
	const short peopleFps10_15 = 8;
	const short peopleFps15_20 = 13;
	const short peopleFps20_30 = 20;
	const short peopleFps30_45 = 25;
	const short peopleFps45_60 = 30;

	List<WlkrMainCtrl> ActivePeople = new List<WlkrMainCtrl>();
	List<WlkrMainCtrl> DeactivePeople = new List<WlkrMainCtrl>();

	[SerializeField] GameObject[] walkerPrefabs;

	/// <summary>
	/// NearPointRing stops collecting once this many candidate points are found.
	/// </summary>
	int OptimizeCountPossiblePoints = 20;

	int countPossiblePoints;
	int peopleMax;
	int countActivePeople;
	int countDeactivePeople;
	WlkrMainCtrl wc;
	WalkerDirectionInfo pp;

	LaneController lc;
	MTLCtrlN mlc;

	Vector3 tmpV3;
	Vector3 prevTargPos;
	Vector3 targetPos;


	public void RemoveMan(GameObject thatMan)
	{
		RemoveMan(thatMan.GetComponent<WlkrMainCtrl>());
	}


	/// <summary>
	/// Recycles the walker's object and drops it from the active list without keeping it for reuse,
	/// unlike DespawnMan.
	/// </summary>
	public void RemoveMan(WlkrMainCtrl thatMan)
	{
		thatMan.AI.Character.GO.Recycle();
		ActivePeople.Remove(thatMan);
		countActivePeople--;
	}


	public void RemoveAll()
	{
		WlkrMainCtrl buff;
		for (int i = countActivePeople - 1; i >= 0; i--)
		{
			buff = ActivePeople[i];
			if (buff != null)
			{
				buff.AI.Character.GO.Recycle();
			}
		}
		ActivePeople.Clear();
		countActivePeople = 0;
	}


	public void DespawnMan(GameObject thatMan)
	{
		DespawnMan(thatMan.GetComponent<WlkrMainCtrl>());
	}


	public void DespawnMan(WlkrMainCtrl thatMan)
	{
		ActivePeople.Remove(thatMan);
		DeactivePeople.Add(thatMan);
		countActivePeople--;
		countDeactivePeople++;
		thatMan.AI.Character.GO.SetActive(false);
	}


	public void DespawnAll()
	{
		WlkrMainCtrl buff;
		// Runs backwards because entries are removed during the loop; the counters are settled
		// once afterwards.
		for (int i = countActivePeople - 1; i >= 0; i--)
		{
			buff = ActivePeople[i];
			ActivePeople.Remove(buff);
			DeactivePeople.Add(buff);
			buff.AI.Character.GO.SetActive(false);
		}
		countDeactivePeople += countActivePeople;
		countActivePeople = 0;

	}


	/// <summary>
	/// Collects lane points whose squared distance to pos lies strictly inside the spawn ring.
	/// Lanes and points are scanned from last to first, so once 20 are found the earlier ones go
	/// unvisited. Each heading defaults toward the lower neighbour, or forward at index 0, which
	/// reads index 1 and so needs lanes of two or more points.
	/// </summary>
	void NearPointRing(Vector3 pos)
	{
		possiblePoints.Clear();
		countPossiblePoints = 0;


		float curDist;
		Vector3 nextP;

		for (int i = (mlc.CountLanes - 1); i >= 0; i--)
		{
			lc = mlc.lanes[i];

			for (int ind = lc.CountPoints - 1; ind >= 0; ind--)
			{
				tmpV3 = lc.points[ind];

				curDist = (pos.x - tmpV3.x) * (pos.x - tmpV3.x) + (pos.y - tmpV3.y) * (pos.y - tmpV3.y) + (pos.z - tmpV3.z) * (pos.z - tmpV3.z);

				if (curDist > sqrLowDist && curDist < sqrHighDist)
				{
					pp.lane = lc;
					pp.curPoint = ind;
					nextP = ind == 0 ? lc.points[ind + 1] : lc.points[ind - 1];
					pp.inverseDirection = ind == 0 ? false : true;


					// A negative dot product of the offsets from pos to this point and to its
					// neighbour means they lie more than 90 degrees apart around pos, and the
					// heading is reversed.
					if (((tmpV3.x - pos.x) * (nextP.x - pos.x) + (tmpV3.y - pos.y) * (nextP.y - pos.y) + (tmpV3.z - pos.z) * (nextP.z - pos.z)) < 0)
					{
						pp.inverseDirection = !pp.inverseDirection;
					}


					possiblePoints.Add(pp);
					countPossiblePoints++;
				}


				if (countPossiblePoints == OptimizeCountPossiblePoints)
				{
					return;
				}
			}
		}
	}


	void Awake()
	{
		I = this;

		sqrLowDist = MinRadiusSpawn * MinRadiusSpawn;
		sqrHighDist = MaxRadiusSpawn * MaxRadiusSpawn;
		sqrDespawnDist = RadiusDespawn * RadiusDespawn;
		invSqrDespawnDist = 1.0f / sqrDespawnDist;
	}


	void Start()
	{
		mlc = MTLCtrlN.I;
	}


	void Update()
	{
		targetPos = PlScrN.CurrentObjectPlayerControl.position;

		// prevTargPos starts as the zero vector, so on the first frame distPl is the player's
		// squared distance from the world origin.
		float distPl = (targetPos.x - prevTargPos.x) * (targetPos.x - prevTargPos.x) + (targetPos.y - prevTargPos.y) * (targetPos.y - prevTargPos.y)
		+ (targetPos.z - prevTargPos.z) * (targetPos.z - prevTargPos.z);

		prevTargPos.x = targetPos.x;
		prevTargPos.y = targetPos.y;
		prevTargPos.z = targetPos.z;

		// Faster player movement shortens both timers: with RadiusDespawn 85 (squared 7225), a
		// 17-unit move gives 289/7225 = 0.04 and dm 0.96; a move of 85 units or more makes dm zero
		// or less and fires both timers at once.
		float dm = 1.0f - distPl * invSqrDespawnDist;
		despawnTimer *= dm;

		if (despawnTimer <= 0)
		{
			despawnTimer = DespawnTime;
			if (IsDespawningOnDistance)
			{
				for (int i = countActivePeople - 1; i >= 0; i--)
				{
					wc = ActivePeople[i];
					// Entries whose object was destroyed compare equal to null and are dropped.
					if (wc == null)
					{
						ActivePeople.RemoveAt(i);
						countActivePeople--;
						continue;
					}

					tmpV3 = wc.AI.Character.TF.position;
					if ((tmpV3.x - targetPos.x) * (tmpV3.x - targetPos.x) + (tmpV3.y - targetPos.y) * (tmpV3.y - targetPos.y) +
					    (tmpV3.z - targetPos.z) * (tmpV3.z - targetPos.z) > sqrDespawnDist)
					{
						ActivePeople.RemoveAt(i);
						DeactivePeople.Add(wc);
						countActivePeople--;
						countDeactivePeople++;
						wc.AI.Character.GO.SetActive(false);
					}
				}
			}
		}
		else
		{
			despawnTimer -= TmngrScr.TimeDeltaTime;
		}


		// spawnTimer starts at zero, so the first frame runs a spawn pass.
		spawnTimer *= dm;
		if (spawnTimer <= 0)
		{
			spawnTimer = SpawnTime;
			// For example, FPS 25 picks 20, which LocalMaxPeople 10 then lowers to 10.
			if (TmngrScr.FPS <= 10)
			{
				peopleMax = peopleFps0_10;
			}
			else if (TmngrScr.FPS > 10 && TmngrScr.FPS <= 15)
			{
				peopleMax = peopleFps10_15;
			}
			else if (TmngrScr.FPS > 15 && TmngrScr.FPS <= 20)
			{
				peopleMax = peopleFps15_20;
			}
			else if (TmngrScr.FPS > 20 && TmngrScr.FPS <= 30)
			{
				peopleMax = peopleFps20_30;
			}
			else if (TmngrScr.FPS > 30 && TmngrScr.FPS <= 45)
			{
				peopleMax = peopleFps30_45;
			}
			else if (TmngrScr.FPS > 45)
			{
				peopleMax = peopleFps45_60;
			}

			if (peopleMax > LocalMaxPeople)
			{
				peopleMax = LocalMaxPeople;
			}


			if (IsSpawningOnDistance && countActivePeople < peopleMax)
			{
				NearPointRing(targetPos);
				if (countPossiblePoints == 0)
				{
					// Returning here also skips nothing else but the spawn; spawnTimer is already
					// reset, so the next try waits a full SpawnTime.
					return;
				}


				// With a cap of 10 and 7 active, need is 3; one inactive walker is reused and up
				// to two new ones spawn, as long as candidate points remain.
				int need = peopleMax < countActivePeople ? 0 : peopleMax - countActivePeople;

				int useInactive = countDeactivePeople > need ? need : countDeactivePeople;

				for (int i = useInactive - 1; i >= 0 && countPossiblePoints > 0; i--)
				{
					wc = DeactivePeople[0];

					ActivePeople.Add(wc);
					DeactivePeople.RemoveAt(0);
					countDeactivePeople--;
					countActivePeople++;
					need--;


					int index = Random.Range(0, countPossiblePoints);
					pp = possiblePoints[index];
					// Each used point is removed, so no two walkers in one pass share a start
					// point.
					possiblePoints.RemoveAt(index);
					countPossiblePoints--;

					wc.Info = pp;
					wc.AI.Character.GO.SetActive(true);
					// Warped to a random spot on the lane segment from its point, then sent toward
					// that point.
					wc.AI.WarpCharacter(wc.GetPseudoPointClosestToCurrent());
					wc.AI.SetTarget(pp.lane.points[pp.curPoint]);
				}


				for (int i = 0; i < need && countPossiblePoints != 0; i++)
				{
					int index = Random.Range(0, countPossiblePoints);
					pp = possiblePoints[index];
					possiblePoints.RemoveAt(index);
					countPossiblePoints--;

					wc = walkerPrefabs[Random.Range(0, walkerPrefabs.Length)].DefaultSpawn(null).GetComponent<WlkrMainCtrl>();

					ActivePeople.Add(wc);
					wc.Info = pp;
					wc.AI.WarpCharacter(wc.GetPseudoPointClosestToCurrent());
					wc.AI.SetTarget(pp.lane.points[pp.curPoint]);
					countActivePeople++;
				}

				countPossiblePoints = 0;
			}
		}
		else
		{
			spawnTimer -= TmngrScr.TimeDeltaTime;
		}
	}
}
