/*
 * Runs a scripted tutorial chase: the player rides in the trunk of an AI-driven car along a fixed
 * path with a rifle that has unlimited ammo, while police cars follow their own paths and are
 * respawned as they die. The owning quest calls TaskStart, which sets up the world, the player
 * car, the player and two cops behind a black screen; PlayMission then starts the paths, the
 * dialog and a stall watcher. The chase ends through EndChase, called by the 180-second timer in
 * Update, by the stall watcher or by enough cop deaths. EndChase fades to black, and EndTask
 * restores the player's control, the cop and spawning settings, and reports completion to the
 * quest.
 */
using UnityEngine;
using System.Collections;

public class QuestTutorP1 : MonoBehaviour, ITask<QuestTutorMainN> {
	public static QuestTutorP1 I;
	/// <summary>
	/// Number of cop deaths after which destroyed cops stop respawning; DeadCop compares the
	/// running death count against it.
	/// </summary>
	public int			copsToFinish				= 5;
	public WayPointsPathInfo	Path_Player;
	public WayPointsPathInfo	RespawnPoints;
	public WayPointsPathInfo	Path_Cop1;
	public WayPointsPathInfo	Path_Cop2;
	public Transform		playerInTrunk;
	public Transform      	VisualAttackCopsPoints;
	public GameObject     	CopCarPrefab;
	public Transform[]		hitPoints;
	public Transform		StartPoint_Enemy1;
    public Transform		StartPoint_Enemy2;
    public Transform		StartPoint_PlayerCar;
    public GameObject       prefabCar;

	FreeLookCam   itFreeCam;
	MobileJoystick    itJoy;
	/// <summary>
	/// Running count of cop deaths, incremented by DeadCop for every death of either cop car.
	/// </summary>
	int         countCopDeath;

	AboutCar PlayerCar;
	AboutCar Cop1;
	AboutCar Cop2;

	/// <summary>
	/// Set by EndTask once the chase is over; it stops the camera steering and the chase timer in
	/// Update.
	/// </summary>
	bool    finITn  = false;
	/// <summary>
	/// Seconds of chase accumulated by Update; reaching 180 ends the chase.
	/// </summary>
	float timeN = 0;

	QuestTutorMainN qCtrlN;

	/// <summary>
	/// Stays false until PlayMission has run, so Update does nothing while the opening black screen
	/// is still fading.
	/// </summary>
	bool        itInitN         = false;
	int         stateTask       = 0;
	YieldInstruction yi_frame    = new WaitForEndOfFrame();
	/// <summary>
	/// Handle of the running stall-watch coroutine, kept so PlayMission can restart it and EndChase
	/// can stop it.
	/// </summary>
	Coroutine        cor;

	void Awake () {
		I = this;
	}

	public void TaskStart (QuestTutorMainN task) {
		qCtrlN  = task;
		itFreeCam   = FreeLookCam.I;
		itJoy   = MobileJoystick.I;
		StartMission ();
	}

	public void TaskBreak () {}

	public int GetState () { return stateTask; }

	void ActionOnShowBlackScreen (System.Action act, float time = -1) {
		BlackColScr.Instance.Show (time, act, true);
	}

	void ActionOnHideBlackScreen (System.Action act, float time = -1) {
		BlackColScr.Instance.Hide (time, act, true);
	}

    public void GiveLauncher()
    {
    }

	/// <summary>
	/// Spawns the car the player rides in, publishes it to the quest's shared data and makes it
	/// immortal so the chase cannot end with its destruction.
	/// </summary>
	void InitPlayerCar () {
		var tempCar = Instantiate(prefabCar, StartPoint_PlayerCar.position, StartPoint_PlayerCar.rotation);
		PlayerCar = tempCar.GetComponent<AboutCar>();

		qCtrlN.Global.PlayerCar = PlayerCar;

		// Moves the VisualAttackCopsPoints object onto the car with a zero local offset so it
		// travels with the car.
		VisualAttackCopsPoints.SetParent(PlayerCar.TF);
		VisualAttackCopsPoints.localPosition = TransEx.V3Zero;
		VisualAttackCopsPoints.localRotation = TransEx.RotZero;

		PlayerCar.Navigation.enabled = false;
		PlayerCar.LifeControl.Immortal = true;
		PlayerCar.AI.SetMode(TScarsAITraff.AIMode.FollowPath);
		PlayerCar.AI.isSpeedLimited				= false;
		PlayerCar.Details.BlockHowTarget		= true;
		PlayerCar.Details.BlockEnterToGarage	= true;
		PlayerCar.Controller.engineTorque		= 4500;

		if (StaticData.TutorialCarColor.a > 0) {
			PlayerCar.Details.ModelRenderer.material.color				= StaticData.TutorialCarColor;
		} else {
			PlayerCar.Details.ChangeRandomColor();
		}
	}

	/// <summary>
	/// Order matters here: the player car must exist before InitPlayer parents the player to it and
	/// before CreateCop hands it to each cop's KeepUpScr.
	/// </summary>
	void StartMission () {
		TStraffSpawnItN.I.ActiveAllCars(false, true);
		WMetaCtrlN.I.DespawnAll();
		WMetaCtrlN.I.IsSpawningOnDistance = false;

		PlCtrl.I.CarControl.DetectVehicle(false);

		InitPlayerCar();
		InitPlayer();

		itFreeCam.SetMode (CameraState.FixedDirection_HANDLE);

		itJoy.Hide();

		CreateCop(ref Cop1, StartPoint_Enemy1.position, StartPoint_Enemy1.rotation, false, 15f);
		CreateCop(ref Cop2, StartPoint_Enemy2.position, StartPoint_Enemy2.rotation, false, 25f);

		Cop1.LifeControl.OnDeath += OnDeathFirstCopCar;
		Cop2.LifeControl.OnDeath += OnDeathFirstCopCar;

		// PlayMission runs only after the black screen has finished hiding over 0.5 seconds.
		ActionOnHideBlackScreen(PlayMission, 0.5f);
	}

	void PlayMission () {
		if (cor != null) {
			StopCoroutine( cor );
		}
		// Any earlier stall watcher is stopped first, so only one watcher can call EndChase.
		cor = StartCoroutine( FIXBUG() );

		CopContrlN.Instance.Stars					= 3;
		CopContrlN.Instance.freezeStarTimer = true;
		CopContrlN.Instance.CanAddStars             = false;
		WMetaCtrlN.I.IsSpawningOnDistance           = false;
		BonCotrlScrN.Instance.PlusButton.ShowVisual( 0, false );

		PlayerCar.AI.SetPath(Path_Player.DataPath);

		PlScrN.Info.GetCarControl.DisableDetect();

		Cop1.AI.SetPath(Path_Cop1.DataPath);
		Cop2.AI.SetPath(Path_Cop2.DataPath);


		QuestMsgN.PlayDialog(0, 8, null, false);
		itInitN         = true;
	}

	/// <summary>
	/// Unsubscribes itself from both cops, so dialog 9 plays only on the first cop death; respawned
	/// cops never get this handler.
	/// </summary>
	void OnDeathFirstCopCar (GameObject sender) {
		Cop1.LifeControl.OnDeath -= OnDeathFirstCopCar;
		Cop2.LifeControl.OnDeath -= OnDeathFirstCopCar;

		QuestMsgN.PlayDialog(0, 9, null, false);
	}

	// Исправляет баг с выкидыванием игрока за пределы карты если угнанная машина не приезжает на точку.
	IEnumerator FIXBUG () {
		bool    freezeTime   = false;
		float   time         = 0;

		// The reference time follows Time.time while the car moves at speed 1 or more and is
		// frozen at the moment it drops below 1; for example, a stop at 40 s followed by no
		// movement ends the chase just after 60 s.
		while (true) {
			if (PlayerCar.Controller.speed < 1) {
				if (!freezeTime) {
					time    = Time.time;
					freezeTime  = true;
				}
			} else {
				time    = Time.time;
				freezeTime  = false;
			}

			if (time + 20 < Time.time) {
				EndChase();
				break;
			}

			yield return yi_frame;
		}
	}

	/// <summary>
	/// Takes the cop by ref so the caller's Cop1 or Cop2 field is replaced with the new car, which
	/// is already subscribed to DeadCop.
	/// </summary>
	void CreateCop (ref AboutCar newCop, Vector3 pos, Quaternion rot, bool wait, float dist) {
		newCop          = Instantiate(CopCarPrefab, pos, rot).GetComponent<AboutCar>();
		newCop.LifeControl.OnDeath += DeadCop;
		newCop.Navigation.enabled = false;
		newCop.AI.SetMode(TScarsAITraff.AIMode.FollowPath);
		newCop.Controller.engineTorque  = 5500;

		var     tempComp        = newCop.GO.AddComponent<KeepUpScr>();
		tempComp.Wait           = wait;
		tempComp.CarPlayer      = PlayerCar;
		tempComp.distanceCutoff = dist;
	}

	void InitPlayer () {
		// The player is placed at the trunk point before being parented, so it keeps that spot
		// relative to the car; kinematic, no gravity and no collider let it ride without physics.
		PlScrN.Info.TF.position       = playerInTrunk.position;
		PlScrN.Info.RB.isKinematic    = true;
		PlScrN.Info.RB.useGravity     = false;
		PlScrN.Info.CLD.enabled       = false;
		PlScrN.Info.TF.SetParent(PlayerCar.TF);

		PlScrN.Info.MoveControl.IsCrouch    = true;
		PlScrN.Info.Anim.SetBool("InTrunk", true);

		PlCtrl.I.ControlWeapon.ChooseWeapon( WeaponsSubTypes.RIFLES );
		PlCtrl.I.ControlWeapon.SetUnlimitedAmmo(WeaponsSubTypes.RIFLES, true);
		PlCtrl.I.ControlWeapon.Weapon.PW.GunReloadAmmo();

		ChWeapCtrlN.Instance.ActiveButtonsCallback(false);
		PlCtrl.I.CarControl.DetectVehicle(false);
	}

	/// <summary>
	/// Undoes InitPlayer's physics, parenting, crouch and trunk animation, then ends unlimited
	/// rifle ammo and adds 30 M16 rounds.
	/// </summary>
	void DeinitPlayerPt1 () {
		PlScrN.Info.RB.isKinematic    = false;
		PlScrN.Info.RB.useGravity     = true;
		PlScrN.Info.CLD.enabled       = true;
		PlScrN.Info.TF.SetParent(null);

		PlScrN.Info.MoveControl.IsCrouch = false;
		PlScrN.Info.Anim.SetBool("InTrunk", false);

		PlCtrl.I.ControlWeapon.SetUnlimitedAmmo(WeaponsSubTypes.RIFLES, false);
		PlCtrl.I.ControlWeapon.AddWeaponAmmo(WeaponsKinds.RifleM16, 30);

		ChWeapCtrlN.Instance.ActiveButtonsCallback(true);
		PlCtrl.I.CarControl.DetectVehicle(true);

		itJoy.Show();
	}

	void Update () {
		if (!itInitN) {
			return;
		}

		if (!finITn) {
			// While the chase runs, the camera looks along the car's backward direction, toward
			// the pursuing cops.
			itFreeCam.LookAtDirection  = -PlayerCar.TF.forward;
			timeN                       += TmngrScr.TimeDeltaTime;
			if (timeN >= 180) {
				EndChase();
			}
		}
	}

	/// <summary>
	/// A hit effect is shown only within 60 units of the player car (squared distance below 3600),
	/// and only for rolls 155 to 255 of 0 to 255, which is 101 of 256 calls, about 39%.
	/// </summary>
	public void SetVisualHit (Vector3 position) {
		if (hitPoints.Length == 0) {
			return;
		}
		float   dist    = (position - PlayerCar.TF.position).sqrMagnitude;
		if ((dist < 3600) && (Random.Range(0, 256) >= 155)) {
			BullHitCtrlPool.I.Hit(hitPoints[Random.Range(0, hitPoints.Length)], PlayerCar.GO);
		}
	}

	void DeadCop (GameObject sender) {
		countCopDeath++;

		// With copsToFinish 5, deaths one to five respawn the dead cop; after that the chase ends
		// on a death only when both current cops have no life left.
		if (countCopDeath > copsToFinish && Cop1.LifeControl.Life <= 0 && Cop2.LifeControl.Life <= 0) {
			EndChase();
		} else {
			// The respawn point follows the player's progress: if the player car is at waypoint 3
			// of a 5-point path, Cop1 respawns at respawn point 4 and its target waypoint 6 wraps
			// to 0.
			int     tempN   = PlayerCar.AI.GetCurrentWPPointNum();

			if (countCopDeath <= copsToFinish) {
				if (sender == Cop1.GO) {
					// The old car's handler is removed before CreateCop overwrites the Cop1 field
					// with the new car.
					Cop1.LifeControl.OnDeath -= DeadCop;
					tempN                       = (tempN + 1 >= Path_Cop1.DataPath.Count) ? (0) : (tempN + 1);
					CreateCop(ref Cop1, RespawnPoints.DataPath.Path[tempN].Position, Quaternion.identity, false, 15);
					Cop1.AI.SetCurrentWPPointNum(tempN + 2 >= Path_Cop1.DataPath.Count ? 0 : tempN + 2);
					Cop1.AI.SetPath(Path_Cop1.DataPath);
				} else if (sender == Cop2.GO) {
					Cop2.LifeControl.OnDeath -= DeadCop;

					if (tempN + 1 >= Path_Cop2.DataPath.Count) {
						tempN = 0;
					}

					CreateCop(ref Cop2, RespawnPoints.DataPath.Path[tempN].Position, Quaternion.identity, false, 30);
					Cop2.AI.SetCurrentWPPointNum(tempN + 2 >= Path_Cop2.DataPath.Count ? 0 : tempN + 2);
					Cop2.AI.SetPath(Path_Cop2.DataPath);
				}
			}
		}
	}

	void EndChase () {
		if (cor != null) {
			StopCoroutine( cor );
		}

		// EndTask runs once the black screen has finished showing over 1.5 seconds.
		ActionOnShowBlackScreen( EndTask, 1.5f );
	}

	void EndTask () {
		finITn                                      = true;
		// The player car stops following its path and drops its passengers before the player is
		// detached and given free camera and controls back.
		PlayerCar.AI.SetMode(TScarsAITraff.AIMode.None);
		PlayerCar.Details.KickAllPassengers();
		PlayerCar.Details.BlockHowTarget            = false;
		itFreeCam.SetMode (CameraState.HANDLE);
		DeinitPlayerPt1();

		CopContrlN.Instance.freezeStarTimer = false;
		CopContrlN.Instance.CanAddStars				= true;
		// Undoes PlayMission's fixed three stars and frozen timer so wanted-level and distance
		// spawning behave normally again.
		CopContrlN.Instance.SetStarsToZero();
		WMetaCtrlN.I.IsSpawningOnDistance	= true;
		BonCotrlScrN.Instance.PlusButton.ShowVisual( 0, true );

		PlCtrl.I.ControlWeapon.AddWeaponAmmo(WeaponsKinds.DefaultPistol, 100);
		PlScrN.Info.GetCarControl.BeginDetectVehicle();

        UserAnalytics.PushMessageSent("CHECKPOINTS:{ " + "Mission_1_Part_1 - Complete" + " } ");

        qCtrlN.TaskComplete();
    }



	void TaskComplete () {
		print("TaskComplete");

		qCtrlN.TaskComplete();
	}

	/// <summary>
	/// Destroys the current cop cars and this object; the player car is left in the world.
	/// </summary>
	public void TaskRelease () {
		if (Cop1 != null) {
			Destroy( Cop1.GO );
		}

		if (Cop2 != null) {
			Destroy( Cop2.GO );
		}

		Destroy(gameObject);
	}

	void TaskFullRelease () {
		if (Cop1 != null) {
			Destroy( Cop1.GO );
		}

		if (Cop2 != null) {
			Destroy( Cop2.GO );
		}

		if (PlayerCar != null) {
			Destroy( PlayerCar.GO );
		}

		Destroy(gameObject);
	}
}
