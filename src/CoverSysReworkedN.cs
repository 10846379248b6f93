/*
 * Runs the cover-to-cover combat mode. ActivateMobsAndLines starts a mission, places the player
 * and camera at its start point and raises OnCombatStart, whose handler StartBattle swaps the
 * animator, camera and collider and listens for touch swipes. A swipe in OnEndTouch sends the
 * player's agent to the previous, right or left cover point and flies the camera there, while
 * running and cameraFlying block further swipes until CheckTargetReached and EndCameraFlight clear
 * them. When the mission's completion event calls DisableMobs, OnCombatEnd fires and EndBattle
 * restores free movement. Start reads shared singletons, so they must be assigned before it runs.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine;




public class CoverSysReworkedN : MonoBehaviour
{
	public HWquest CurrentMission;
	public RuntimeAnimatorController DefaultController;
	public RuntimeAnimatorController HallwayController;
	Transform selEnemy;


	[Header("Camera, touchpads, buttons: ")]
	FreeLookCam FreeLook;
	TouchPad tpad;
	Vector2 stTouchPadPos;
	public FlyingCamImproved FlyingCamera;


	[Header("Player controller: ")]
	public HWMainCharCtrl playerHallwayControl;
	private CrshPlayer PCrosshair;
	Transform playerTransform;
	Animator plAnimator;
	ImprovedAICharacterControl plCharControl;


	HWenemy currEnemy;
	float gunTime = 0;

	public bool InCombat = false;

	bool outOfCover = false;
	bool running = false;

	bool cameraFlying = false;

	Coroutine CheckAmmoCoroutine;


	public event Action OnCombatStart;
	public event Action OnCombatEnd;




	public static CoverSysReworkedN Instance { get; private set; }


	private void Awake()
	{
		Instance = this;
	}


	private void Start()
	{
		FreeLook = FreeLookCam.I;
		plAnimator = PlScrN.Info.Anim;
		playerTransform = PlScrN.Info.TF;
		plCharControl = PlScrN.Info.AI;
		PCrosshair = CrshPlayer.Instance;
		tpad = TouchPad.I;
		FlyingCamera = FlyingCamImproved.I;
	}


	void OnEnable()
	{
		// Own handlers stay bound only while enabled, so raising the events on a disabled instance
		// no longer runs StartBattle or EndBattle.
		OnCombatStart += StartBattle;
		OnCombatEnd += EndBattle;
	}


	void OnDisable()
	{
		OnCombatStart -= StartBattle;
		OnCombatEnd -= EndBattle;
	}


	void OnStartTouch()
	{
		// The touch-down point, which OnEndTouch subtracts from the release point to measure the
		// swipe.
		stTouchPadPos = tpad.PublicMotionPoint;
	}


	void OnEndTouch()
	{
		if (InCombat && !running && !cameraFlying)
		{
		if (selEnemy == null)
		{
			Vector2 endP = tpad.PublicMotionPoint;
			float moveX = endP.x - stTouchPadPos.x;
			float moveY = endP.y - stTouchPadPos.y;
			// absX is minus the horizontal size, so going back needs a downward swipe steeper than
			// it is wide: a move of (30, -50) goes back, while (60, -50) falls through to the
			// right move. Any other swipe, upward ones included, goes right or left by the sign of
			// moveX; zero moveX does nothing.
			float absX = moveX > 0 ? -moveX : moveX;
			if (moveY < 0 && moveY < absX)
			{
				 
				if (CurrentMission.CheckParentPoint())
				{
					playerHallwayControl.NoCover();
					plCharControl.SetTarget(CurrentMission.PreviousCoverPoint.selfTransform);
					CurrentMission.PreviousCoverPoint.DeactivateHighlight();
					if (CurrentMission.PreviousCoverPoint.CameraPointTransform)
					{
						cameraFlying = true;
						FlyingCamera.FlyFromTo(CurrentMission.PreviousCoverPoint.CameraPointTransform);
						// EndCameraFlight removes this handler again and clears cameraFlying,
						// which reopens swipes.
						FlyingCamera.OnFlyEnd += EndCameraFlight;
					}
					// Mission state moves to the new cover after the agent already has its target;
					// SetRunningMode(true) then locks the touch pad, crosshair and attack button
					// until CheckTargetReached.
					CurrentMission.GoBack();
					SetRunningMode(true);
				}
			}
			else if (moveX > 0)
			{
				if (CurrentMission.CheckRightNode())
				{
					playerHallwayControl.NoCover();
					plCharControl.SetTarget(CurrentMission.CurrentCoverPoint.RightNode.selfTransform);
					CurrentMission.CurrentCoverPoint.RightNode.DeactivateHighlight();
					if (CurrentMission.CurrentCoverPoint.RightNode.CameraPointTransform)
					{
						cameraFlying = true;
						FlyingCamera.FlyFromTo(CurrentMission.CurrentCoverPoint.RightNode.CameraPointTransform);
						FlyingCamera.OnFlyEnd += EndCameraFlight;
					}
					CurrentMission.GoRightNode();
					SetRunningMode(true);
				}
			}
			else if (moveX < 0)
			{
				if (CurrentMission.CheckLeftNode())
				{
					playerHallwayControl.NoCover();
					plCharControl.SetTarget(CurrentMission.CurrentCoverPoint.LeftNode.selfTransform);
					CurrentMission.CurrentCoverPoint.LeftNode.DeactivateHighlight();
					if (CurrentMission.CurrentCoverPoint.LeftNode.CameraPointTransform)
					{
						cameraFlying = true;
						FlyingCamera.FlyFromTo(CurrentMission.CurrentCoverPoint.LeftNode.CameraPointTransform);
						FlyingCamera.OnFlyEnd += EndCameraFlight;
					}
					CurrentMission.GoLeftNode();
					SetRunningMode(true);
				}
			}
		}
	}
	}


	public void EndCameraFlight()
	{
		FlyingCamera.OnFlyEnd -= EndCameraFlight;
		cameraFlying = false;
	}


	/// <summary>
	/// Beyond the camera reset, nothing happens when CurrentMission is null; otherwise DisableMobs
	/// is hooked to mission completion, so finishing the mission ends combat.
	/// </summary>
	public void ActivateMobsAndLines()
	{
		FlyingCamera.enabled = true;
		FlyingCamera.ChangeCamPos(0.0f, 0.0f, 0.0f);
		FlyingCamera.ChangePivot(0.0f, 0.0f, 0.0f);
		FlyingCamera.FlySpeed = 0.4f;
		if (CurrentMission != null)
		{
			CurrentMission.ActivateMobsAndLines();
			CurrentMission.MissionCompleteEvent += DisableMobs;

			if (CurrentMission.StartPoint)
			{
				CurrentMission.SetStartPoint();
				plCharControl.Agent.enabled = true;
				// Reaching this cover point calls CheckTargetReached, which StartBattle subscribes
				// once OnCombatStart is raised below.
				plCharControl.SetTarget(CurrentMission.CurrentCoverPoint.selfTransform);

				PlScrN.Info.TF.position = CurrentMission.StartPoint.selfTransform.position + Vector3.forward;
				PlScrN.Info.TF.rotation = CurrentMission.StartPoint.selfTransform.rotation;

				if (CurrentMission.StartPoint.CameraPointTransform)
				{
					FlyingCamera.transform.position = CurrentMission.StartPoint.CameraPointTransform.position;
					FlyingCamera.transform.rotation = CurrentMission.StartPoint.CameraPointTransform.rotation;
					FlyingCamera.FlyFromTo(CurrentMission.StartPoint.CameraPointTransform);
				}
			}

			if (OnCombatStart != null)
			{
				OnCombatStart();
			}
		}
	}


	/// <summary>
	/// Unsubscribes itself first; clearing CurrentMission after OnCombatEnd makes a repeat call do
	/// nothing.
	/// </summary>
	public void DisableMobs()
	{
		if (CurrentMission != null)
		{
			CurrentMission.MissionCompleteEvent -= DisableMobs;
			CurrentMission.DeactivateMobsAndLines();

			if (OnCombatEnd != null)
			{
				OnCombatEnd();
			}

			CurrentMission = null;
		}
	}


	void StartBattle()
	{
		// Combat uses a thinner, taller capsule; EndBattle restores radius 0.3 and height 2.
		PlScrN.Info.GO.GetComponent<CapsuleCollider>().radius = 0.1f;
		PlScrN.Info.GO.GetComponent<CapsuleCollider>().height = 2.2f;

		tpad.StartTouch += OnStartTouch;
		tpad.EndTouch += OnEndTouch;
		SetCombatMode(true);
		playerHallwayControl.OnEndShootingAnimation += StopShooting;
		plAnimator.runtimeAnimatorController = HallwayController;
		plCharControl.WasReachedTarget += CheckTargetReached;
		FreeLook.enabled = false;

		FlyingCamera.enabled = true;
		FlyingCamera.ChangeCamPos(0.0f, 0.0f, 0.0f);
		FlyingCamera.ChangePivot(0.0f, 0.0f, 0.0f);
		FlyingCamera.FlySpeed = 0.4f;
		// Starting as running means swipes are ignored until the player first reaches the cover
		// point set in ActivateMobsAndLines.
		running = true;
	}


	void EndBattle()
	{
		PlScrN.Info.GO.GetComponent<CapsuleCollider>().radius = 0.3f;
		PlScrN.Info.GO.GetComponent<CapsuleCollider>().height = 2;

		FlyingCamera.enabled = false;
		FreeLook.enabled = true;

		tpad.StartTouch -= OnStartTouch;
		tpad.EndTouch -= OnEndTouch;
		SetCombatMode(false);
		PlCtrl.I.SetUserControl();
		playerHallwayControl.OnEndShootingAnimation -= StopShooting;
		plAnimator.runtimeAnimatorController = DefaultController;
		plCharControl.WasReachedTarget -= CheckTargetReached;
		running = false;
	}


	public void SetCombatMode(bool inCombat)
	{
		this.InCombat = inCombat;

		if (!inCombat)
		{
			// Leaving combat mid-flight aborts it and drops the handler, since OnFlyEnd may then
			// not fire; the flight counts as over, so the next battle takes swipes.
			FlyingCamera.OnFlyEnd -= EndCameraFlight;
			FlyingCamera.AbortFlight();
			cameraFlying = false;
		}
	}


	/// <summary>
	/// Unlocks input and snaps the player exactly onto the current cover point's position and
	/// rotation with its cover type; it reads CurrentMission, so the mission must still be set
	/// whenever the agent reaches a target during combat.
	/// </summary>
	void CheckTargetReached()
	{
		SetRunningMode(false);
		playerHallwayControl.SetCoverType(CurrentMission.CurrentCoverPoint.type);
		playerTransform.position = CurrentMission.CurrentCoverPoint.selfTransform.position;
		playerTransform.rotation = CurrentMission.CurrentCoverPoint.selfTransform.rotation;
	}


	void SetRunningMode(bool isRunning)
	{
		this.running = isRunning;
		tpad.enabled = !isRunning;
		PCrosshair.enabled = !isRunning;
		UIGamePanel.I.AttackButton.Button.ActiveClickable(0, !isRunning);
	}


	bool isShooting = false;
	bool reloading = false;


	void StartShooting()
	{
		if (!isShooting && !reloading)
		{
			isShooting = true;
		}
	}


	void StopShooting()
	{
		isShooting = false;
	}
}
