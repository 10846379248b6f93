/*
 * Turns crime points into a 0–5 star level and keeps a countdown timer that lowers the level over
 * time. It also spawns, hides, pools and reuses police around the player. Start reads the player's
 * components, caps the police count by frame rate, subscribes to vehicle enter and exit events,
 * and starts three coroutines: a per-frame patrol spawn, a one-second star tick and a four-second
 * visibility check. AddCrimeStar and the Stars setter raise the level. CheckStars lowers it and
 * spawns pursuers. SetStarsToZero clears everything and notifies listeners through two events and
 * the ChangeStars delegate.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;


public class CopContrlN : MonoBehaviour
{
	public static CopContrlN Instance;

	public event UnityAction StarsAdded;
	public event UnityAction StarsSetToZero;

	/// <summary>
	/// Переменная, отвечающая за обработку звёзд
	/// </summary>
	public bool CanAddStars = true;
	/// <summary>
	/// When true, the star timer stops counting down in CheckStars, and SetStarsToZero does nothing
	/// at all.
	/// </summary>
	public bool freezeStarTimer = false;
    public GameObject[] PolicePrefabs;

	[Header("Policemans: ")]
	public List<CopNPC> livedPolicemans;
	/// <summary>
	/// Holds cops that DeletePolice took out of livedPolicemans. CheckStars and MakePoliceman reuse
	/// them from index 0 before they instantiate new prefabs.
	/// </summary>
	public List<CopNPC> pull;

	/// <summary>
	/// Ссылка на Transform игрока.
	/// </summary>
	private Transform playerTransform = null;
	private HealScr playerHealther = null;
	private DmgScr playerDamager = null;
	/// <summary>
	/// Радиус видимости.
	/// </summary>
	private float minDistView = 100;
	/// <summary>
	/// Квадрат от радиуса видимости.
	/// </summary>
	private float sqrMinDist = 40000;
	private float nearPointMinDist = 45 * 45;
	/// <summary>
	/// Мак. количество полицейских по сути.
	/// </summary>

	[Header("Police settings: ")]
	public int MaxPolicemansInGroup = 5;//максимальное количество полицейских в пачке.
	/// <summary>
	/// Start and every active star tick overwrite this value: 20 above 60 FPS, 14 (20*0.7) from 31
	/// to 60 FPS, and 10 at 30 FPS or below.
	/// </summary>
	public int MaxPolicemansNumber = 50;//слишком много заспавненных полицейских не хорошо, поэтому их есть смысл ограничить
	public int AvgMobsInSquad = 3;
	public float CrimeLevel = 0.2f;
	/// <summary>
	/// Уровень преступности зоны.
	/// </summary>
	private int CrimeLVL;

	/// <summary>
	/// CrimeTime в секундах, ограничивающий действия полицейских
	/// </summary>
	private float crimeTime = 0; //в секундах; 30 соответствует одной звезде,60 - двум, 90- трем, 120- четырем, 150 - пяти
	private float checkItTime = 4;//в секундах, редкая проверка положения полицейских
	/// <summary>
	/// Seconds of timer per star, so a full level N timer is N*30. For example, 3 stars gives 90
	/// seconds.
	/// </summary>
	private float crimeIntN = 30;//по сути, перевод звезд в секунды

	/// <summary>
	/// Index i is the rating needed for i stars. Only indices 1–5 can take effect, because Stars
	/// clamps to 5 and rating is clamped to 1000.
	/// </summary>
	private int[] ratingLevels = {0,10,50,100,200,400,700,100500,10000000};
	/// <summary>
	/// самадурная переменная.
	/// </summary>
	private float checkTime = 1;

	/// <summary>
	/// Пуст, если игрок не в автомобиле, в ином случае есть ссылка на транспорт, в котором находится игрок.
	/// </summary>
	[HideInInspector]
	public GameObject UserCar;
	[HideInInspector]
	public Transform UserCarTransform;
	[HideInInspector]
	public bool userInCar = false;

    public System.Action<int> ChangeStars;

	/// <summary>
	/// These scratch fields are shared by GenerateWalkers, CheckStars and MakePoliceman, so each
	/// call overwrites them.
	/// </summary>
	private GameObject policemanObject;
	private CopNPC policeComponent;
	private int rating;
	private YieldInstruction yi;
	private int timerCheck;

    void Awake()
	{
		if(Instance == null)
			Instance = this;
		else
			Destroy(gameObject);

		pull = new List<CopNPC>();
		livedPolicemans = new List<CopNPC>();

		// Replaces the 40000 initializer, so the hide radius is 100 units (10000 squared).
		sqrMinDist = minDistView * minDistView;
	}

	void Start()
	{
		playerTransform = PlScrN.Info.TF;
		playerHealther = PlScrN.Info.LifeControl;
		playerDamager = PlScrN.Info.DamagerControl;
		// Caps the police count by frame rate. For example, at 45 FPS the cap is (int)(20*0.7) =
		// 14.
		MaxPolicemansNumber = (int)(20 * (TmngrScr.FPS > 60 ? 1f : TmngrScr.FPS <= 30 ? 0.5f : 0.7f));
		StartCoroutine(GenerateWalkers());
		StartCoroutine(CheckStarsInTime());
		StartCoroutine(CheckPolicemansInTime());
		PlCtrl.I.CarControl.InVeh += OnInVehicle;
		PlCtrl.I.CarControl.OutVeh += OnOutVehicle;
	}

	private void OnInVehicle(VechInfN curVeh)
	{
		SetUserCar(curVeh.GO);
	}
	private void OnOutVehicle(VechInfN curVeh)
	{
		LeaveCar();
	}
	
	/// <summary>
	/// Only moves a cop from the live list into the pool. Deactivating it is left to the caller.
	/// </summary>
	public void DeletePolice(CopNPC police)
	{
		int ind = livedPolicemans.IndexOf(police);
		if (ind != -1)
		{
			livedPolicemans.RemoveAt(ind);
			if(!pull.Contains(police))
				pull.Add(police);
		}
	}

	private IEnumerator CheckPolicemansInTime()
	{
		YieldInstruction yi = new WaitForSeconds(checkItTime);
		while(true)
		{
			yield return yi;
			CheckPoliceVisibility();
		}
	}
	private void CheckPoliceVisibility()
	{
		Vector3 plPos = playerTransform.position;
		// Null or dead cops are skipped and stay in the list.
		for(int i = 0, c = livedPolicemans.Count; i < c; i++)
		{
			CopNPC cop = livedPolicemans[i];
			if(cop != null && cop.myHealther.isLived)
			{
				float sq = (plPos - cop.selfTrans.position).sqrMagnitude;
				if(sq < sqrMinDist)
				{
					cop.selfGO.SetActive(true);
				}
				else if(sq >= sqrMinDist)
				{
					cop.createForPursuit = false;
					DeletePolice(cop);
					// Removing the cop shifts the list left, so the count and index step back and
					// the cop that moved into slot i is not skipped.
					c--;
					i--;
					cop.selfGO.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Генерация неигровых персонажей в тех точках, которые указаны в одобренных путях (в частности, по краям дороги)
	/// </summary>
	/// <returns>The walkers.</returns>
	private IEnumerator GenerateWalkers()
	{
		YieldInstruction yi = new WaitForEndOfFrame();
		// The counter advances every frame even when there are no spawn points, so this coroutine
		// makes at most MaxPolicemansNumber attempts, one per frame.
		for (int i = 0; i < MaxPolicemansNumber;)
		{
			if (MTLCtrlN.I.points.Count > 0)
			{
				policemanObject = Instantiate(PolicePrefabs[Random.Range(0, PolicePrefabs.Length)], MTLCtrlN.I.points[Random.Range(0, MTLCtrlN.I.points.Count)].position, Quaternion.identity);
				policemanObject.name += policemanObject.GetInstanceID();
				policeComponent = policemanObject.GetComponent<CopNPC>();
				policeComponent.controller = this;
				// Patrol cops get 30–50 as the first argument and true, false as the last two
				// flags. Pursuit spawns in CheckStars use false, true instead.
				policeComponent.SetParametersForCop(Random.Range(30, 50), 0.5f, 0.3f, Random.Range(17.5f, 25f), 5, true, false);
				policeComponent.SetIgnoreWalking(false);
				livedPolicemans.Add(policeComponent);
			}
			yield return yi;
			i++;
		}
	}

	/// <summary>
	/// Добавление рейтинга. На данный момент 1 действие - единица рейтинга.
	/// </summary>
	private void AddCrimeRating()
	{
		// Resets rating to the threshold of the new level and refills the timer. For example, 3
		// stars gives rating 100 and crimeTime 90.
		rating = (CrimeLVL == 0 ? 0 : ratingLevels[CrimeLVL]);
		crimeTime = CrimeLVL * crimeIntN;

		if(CrimeLVL == 0)
			SetStarsToZero();
		else if(CrimeLVL >= 1)
		{
			if(StarsAdded != null)
				StarsAdded();
			if(ChangeStars != null)
				ChangeStars(Stars);
		}
	}
	public int Stars
	{
		get
		{
			return CrimeLVL;
		}
		set
		{
			// Every write through the setter raises StarsAdded and ChangeStars when the level is 1
			// or more, or zeroes everything when it is 0.
			CrimeLVL = Mathf.Clamp(value, 0, 5);
			AddCrimeRating();
		}
	}
	/// <summary>
	/// Adds r rating points. If a higher threshold is reached and the level is below 5, the stars
	/// jump up. Otherwise the timer is extended by 2r seconds, capped at the full time for the
	/// current level. For example, at 2 stars with 40 seconds left, r=5 gives 50 seconds (the cap
	/// is 60).
	/// </summary>
	public void AddCrimeStar(int r = 1)
	{
		if(CanAddStars)
		{
			rating = Mathf.Clamp(rating + r, 0, 1000);

			int newLevel = ReachedLevel(rating);
			if(CrimeLVL < 5 && newLevel != -1)
				Stars = newLevel;
			else if(rating != 0)
			{
				crimeTime += r * 2;

				if(crimeTime > CrimeLVL * crimeIntN)
					crimeTime = CrimeLVL * crimeIntN;
			}
		}
	}

	private int ReachedLevel(int rate)
	{
		// Scans from the top down, so a big jump returns the highest level reached. For example,
		// rating 55 at 1 star returns 2. Index 0 is never returned.
		for(int i = ratingLevels.Length - 1; i > 0; i--)
			if(rate >= ratingLevels[i] && i > CrimeLVL)
				return i;
		return -1;
	}
	
	private IEnumerator CheckStarsInTime()
	{
		yi = new WaitForSeconds(checkTime);
		while(true)
		{
			yield return yi;
			CheckStars();
		}
	}
	
	public void CheckStars()
	{
		// After zeroing, crimeTime is 0 and the block below is skipped, unless freezeStarTimer
		// kept the values.
		if(!playerHealther.isLived)
		{
			SetStarsToZero();
		}

		if(crimeTime > 0)
		{
			// The timer runs down only outside fight mode, when no active cop is within 25 units,
			// and when not frozen.
			if(!playerDamager.FightMode && !CheckPolicemansInRadius() && !freezeStarTimer)
				crimeTime -= checkTime;
			// Writes the field directly, so a drop in level here raises no events. For example, 61
			// seconds gives ceil(2.03) = 3 stars and 60 seconds gives 2.
			CrimeLVL = Mathf.CeilToInt(crimeTime / crimeIntN);
			
			if(crimeTime <= 0)
			{
				SetStarsToZero();
			}
			else if(CrimeLVL >= 1)
			{
				timerCheck++;
				// The number of ticks between pursuit spawns: 13 at 1 star, 1 at 5 stars.
				int del_val = 16 - 3 * CrimeLVL;
				MaxPolicemansNumber = (int)(20 * (TmngrScr.FPS > 60 ? 1f : TmngrScr.FPS <= 30 ? 0.5f : 0.7f));

				// Pursuers come first from a non-attacking walker cop, then from the pool, and
				// only then from a new instance.
				if(timerCheck >= del_val && livedPolicemans.Count < MaxPolicemansNumber)
				{
					Transform posForCops = MTLCtrlN.I.GetNearPoint(playerTransform, 2000);

					if(posForCops != null)
					{
						policeComponent = FindWalkerPoliceman();
						if(policeComponent != null)
						{
							policeComponent.selfGO.SetActive(true);
							policeComponent.SetParametersForCop(policeComponent.myHealther.HP, 0.5f, 0.3f, Random.Range(25f, 30f), 5, false, true);
						}
						else
						{
							if(pull.Count > 0)
							{
								policeComponent = pull[0];
								pull.RemoveAt(0);
								// A walker cop keeps its position. A pooled cop is moved to the
								// spawn point.
								policeComponent.selfTrans.position = posForCops.position;
							}
							else
							{
								policemanObject = Instantiate(PolicePrefabs[Random.Range(0, 100) % PolicePrefabs.Length], posForCops.position, Quaternion.identity);
								if(policemanObject != null)
								{
									policemanObject.name += policemanObject.GetInstanceID();
									policeComponent = policemanObject.GetComponent<CopNPC>();
								}
							}
							// Cops whose parent carries CarCtrlStyleTGA are not set up or added to
							// the live list.
							if(policeComponent != null && !policeComponent.GetComponentInParent<CarCtrlStyleTGA>())
							{
								policeComponent.controller = this;
								policeComponent.selfGO.SetActive(true);
								policeComponent.SetParametersForCop(Random.Range(40, 60), 0.5f, 0.3f, Random.Range(25f, 30f), 5, false, true);

								if(!livedPolicemans.Contains(policeComponent))
									livedPolicemans.Add(policeComponent);
							}
						}
					}
					// Resets even when no point or cop was found, so the next attempt waits a full
					// del_val ticks.
					timerCheck = 0;
				}
			}
		}
	}

	/// <summary>
	/// Works like the CheckStars spawn path, but it does not search for walkers, does not check for
	/// a car parent and does not move pooled cops. It returns the cop's object, or null when the pool
	/// is empty and there is no spawn point.
	/// </summary>
	public GameObject MakePoliceman()
	{
		Transform posForCops = MTLCtrlN.I.GetNearPoint(playerTransform, 2000);

		if(pull.Count > 0)
		{
			policeComponent = pull[0];
			pull.RemoveAt(0);
			policemanObject = policeComponent.selfGO;
		}
		else if(posForCops == null)
			return null;
		else
		{
			policemanObject = Instantiate(PolicePrefabs[Random.Range(0, 100) % PolicePrefabs.Length], posForCops.position, Quaternion.identity);
			if(policemanObject != null)
			{
				policemanObject.name += policemanObject.GetInstanceID();
				policeComponent = policemanObject.GetComponent<CopNPC>();
			}
		}
		if(policeComponent != null)
		{
			policeComponent.controller = this;
			policeComponent.selfGO.SetActive(true);
			policeComponent.SetParametersForCop(Random.Range(40, 60), 0.5f, 0.3f, Random.Range(25f, 30f), 5, false, true);

			if(!livedPolicemans.Contains(policeComponent))
				livedPolicemans.Add(policeComponent);
		}

		return policemanObject;
	}
	
	private CopNPC FindWalkerPoliceman()
	{
		foreach(CopNPC cop in livedPolicemans)
		{
			if(cop.behaviorType != PolicemanState.Attack)
			{
				Vector3 offset = cop.selfTrans.position - playerTransform.position;
				// A cop qualifies only if it is at least about 70.7 units away (5000 squared) and
				// is not under a CarCtrlStyleTGA parent.
				if(offset.sqrMagnitude >= 5000 && !cop.GetComponentInParent<CarCtrlStyleTGA>())
					return cop;
			}
		}
		return null;
	}
	/// <summary>
	/// Pooled cops are reactivated here as well, and every cop's target is cleared before listeners
	/// are told.
	/// </summary>
	public void SetStarsToZero()
	{
		if (!freezeStarTimer)
		{
			rating = 0;
			CrimeLVL = 0;
			crimeTime = 0;
			if (livedPolicemans.Count > 0)
			{
				foreach(CopNPC cop in livedPolicemans)
				{
					if (cop != null)
					{
						if (!cop.isActiveAndEnabled)
							cop.gameObject.SetActive(true);
						cop.DeleteTarget();
					}
				}
			}
			if (pull.Count > 0)
			{
				foreach(CopNPC cop in pull)
				{
					if (cop != null)
					{
						if (!cop.isActiveAndEnabled)
							cop.gameObject.SetActive(true);
						cop.DeleteTarget();
					}
				}
			}
			if(StarsSetToZero != null)
				StarsSetToZero();
			if(ChangeStars != null)
				ChangeStars(Stars);
		}
	}

	public void SetUserCar(GameObject car)
	{
		userInCar = true;
		UserCar = car;
		UserCarTransform = car.transform;
	}
	/// <summary>
	/// Works the same as the GameObject overload, but starts from the Transform.
	/// </summary>
	public void SetUserCar(Transform car)
	{
		userInCar = true;
		UserCar = car.gameObject;
		UserCarTransform = car;
	}
	public void LeaveCar()
	{
		userInCar = false;
		UserCar = null;
		UserCarTransform = null;
	}

	private bool CheckPolicemansInRadius()
	{
		// The "cop nearby" radius is 25 units. It counts only cops that are active in the
		// hierarchy and returns false while there is no player transform.
		float sq = 25 * 25;
		if (playerTransform != null)
		{
			foreach(CopNPC cop in livedPolicemans)
			{
				if(cop != null && cop.gameObject.activeInHierarchy)
				{
					Vector3 dist = cop.selfTrans.position - playerTransform.position;
					if(dist.sqrMagnitude <= sq)
						return true;
				}
			}
		}
		return false;
	}
}
