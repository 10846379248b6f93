/*
 * Maintains bonus pickups on fixed spawn points. Start clamps the limits, builds a list of free
 * point indices and spawns basePickups at once. Update then tries one more spawn every
 * spawnInterval seconds of TmngrScr time while canSpawnByTime is set, and the cap allows it. Each
 * pickup stores its point index as ID, and ClearBonus returns that index to the free list and
 * lowers the count.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BonusPickup
{
	public class PickUpSpawnerN : MonoBehaviour
	{
		public static PickUpSpawnerN I;

		[SerializeField]
		private int basePickups = 3;
		[SerializeField]
		private int capPickups = 15;
		[SerializeField]
		private int spawnInterval = 45;
		public bool canSpawnByTime = true;

		[SerializeField]
		[HideInInspector]
		private Vector3[] spawnpoints;

		private List<int> freePoints;

		[SerializeField]
		private GameObject[] prefabPickups;

		public int currentPickups;
		float curTime;

		private void Awake()
		{
			I = this;
			if (prefabPickups.Length == 0)
			{
				Destroy(this, 0f);
				return;
			}
			if (spawnpoints.Length == 0)
			{
				Destroy(this, 0f);
				return;
			}
		}

		void Start()
		{
			// Clamping the cap to the number of points keeps freePoints non-empty whenever a spawn
			// is allowed, so for example 10 points with a cap of 15 gives a cap of 10.
			capPickups = Mathf.Clamp(capPickups, 0, spawnpoints.Length);
			basePickups = Mathf.Clamp(basePickups, 0, capPickups);

			freePoints = new List<int>(spawnpoints.Length);

			for (int i = 0; i < spawnpoints.Length; i++)
			{
				freePoints.Add(i);
			}

			// The loop ends because basePickups was clamped to at most capPickups, and each call
			// below the cap adds one pickup.
			while (currentPickups < basePickups)
			{
				GeneratePickup();
			}

			curTime = TmngrScr.TimeTime + spawnInterval;
		}

		void GeneratePickup()
		{
			if (currentPickups < capPickups)
			{
				int freeIndex = Random.Range(0, freePoints.Count);
				int pointIndex = freePoints[freeIndex];
				int prefabIndex = Random.Range(0, prefabPickups.Length);

				Vector3 pos = spawnpoints[pointIndex];
				// The spawn point keeps its x and z, and gets a y one unit above the terrain
				// height found by raycast.
				pos.y = ControllerTerrain.GetHeightByRaycast(ref pos) + 1f;

				NewPickedN pickup = prefabPickups[prefabIndex].Spawn(pos, TransEx.RotZero, null).GetComponent<NewPickedN>();

				pickup.ID = pointIndex;
				// The entry is removed by its position in freePoints, not by the point index, so
				// that point cannot be picked twice.
				freePoints.RemoveAt(freeIndex);

				currentPickups++;
			}
		}

		public void ClearBonus(int ID)
		{
			if (ID < 0f || ID > spawnpoints.Length)
			{
				return;
			}

			freePoints.Add(ID);
			currentPickups--;
		}

		void Update()
		{
			if (curTime < TmngrScr.TimeTime)
			{
				// The timer restarts even when canSpawnByTime is off, so a spawn re-enabled later
				// waits for the next full interval.
				curTime = TmngrScr.TimeTime + spawnInterval;
				if (canSpawnByTime)
				{
					GeneratePickup();
				}
			}
		}
	}
}
