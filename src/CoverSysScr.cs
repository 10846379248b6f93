/*
 * Runs one cover-shooting encounter. When the Player enters the trigger collider, the player is
 * walked to a starting cover, and the next FixedUpdate switches input to the cover touch pad.
 * After that, every physics step turns swipes and the held shoot button into cover moves or into
 * aiming and firing. Each enemy reports its death, and once every enemy in the current line is
 * dead the player is sent to the matching cover in the next line. After the last line, normal
 * joystick, look pad and camera control come back and this component disables itself. The running
 * flag blocks input while the AI controller walks to a cover, and WasReachedTarget clears it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CoverSysScr : MonoBehaviour {
	/// <summary>
	/// A row of cover points plus the enemies that must all be dead before the player moves on to
	/// the next row.
	/// </summary>
	[Serializable]
	public struct CoverLine {
		public CoverPoint[] linePoints;

		public EnStrangerScr[] lineEnemies;

		public float cameraPos;

		private bool isComplete;
	}

	public event UnityAction OnCombatStart;

	public event UnityAction OnCombatEnd;

	public event UnityAction OnCoverLeft;

	public event UnityAction OnCoverRight;

	public event UnityAction OnCoverLow;

	public event UnityAction OnLeaveCover;

	public event UnityAction ReachTargetCover;

	public event UnityAction OnEnemyDeath;

	private void Awake() {
		if (this.ShootButton) {
			this.ShootButtonEventTrigger = this.ShootButton.GetComponent<EventTrigger>();
		}
		// Awake reads player without a null check, so player must be assigned in the inspector.
		this.playerCharacterControl = this.player.GetComponent<ImprovedAICharacterControl>();
		this.playerTransform = this.player.transform;
	}

	private void Start() {
		this.cameraRig = this.TPCam.GetComponentInParent<FreeLookCam>();
		this.tpad.gameObject.SetActive(false);
		this.playerControl = this.player.GetComponent<CoverCombatMainCharController>();
		this.currentCoverIndex = this.defaultStartingPointIndex;
		this.playerCharacterControl.WasReachedTarget += ReachedPoint;
		for (int i = 0; i < this.combatLines.Length; i++) {
			foreach (EnStrangerScr enStrangerScr in this.combatLines[i].lineEnemies) {
				enStrangerScr.OnDeath += EnemyDeath;
				// Tagging each enemy with its line index lets GetEnemyByRaycast reject taps on
				// enemies from other lines.
				enStrangerScr.SetLine(i);
			}
		}
	}

	/// <summary>
	/// EncounterSetup sets inCombat, so it runs on only one step; every later step runs
	/// PlayerPosition instead.
	/// </summary>
	private void FixedUpdate() {
		if (this.combatStarted && !this.inCombat) {
			this.EncounterSetup();
		} else if (this.inCombat) {
			if (this.gunTimer > 0f) {
				this.gunTimer -= Time.fixedDeltaTime;
			}
			this.PlayerPosition();
		}
	}

	private void OnEnable() {
		this.tpad.EndTouch += OnEndTouch;
		OnCombatStart += EnableButton;
		OnCombatEnd += DisableButton;
		EnableButtonTrigger();
		// The shoot button stays hidden until OnCombatStart fires EnableButton.
		DisableButton();
	}

	private void OnDisable() {
		this.tpad.EndTouch -= OnEndTouch;
		OnCombatStart -= EnableButton;
		OnCombatEnd -= DisableButton;
		DisableButtonTrigger();
	}

	/// <summary>
	/// A touch whose swipe check at threshold 1 returns 0 counts as a tap, and its previous pointer
	/// point is used to pick an enemy; blockTap suppresses this.
	/// </summary>
	private void OnEndTouch() {
		if (this.tpad.CheckRelativeSwipeLength(1f) == 0 && !this.blockTap) {
			this.GetEnemyByRaycast(this.tpad.GetPrevPoint());
		}
	}
	/// <summary>
	/// Hides the joystick and look pad, gives the targeter the combat camera and raises
	/// OnCombatStart, which shows the shoot button through EnableButton.
	/// </summary>
	private void EncounterSetup() {
		if (!this.inCombat) {
			this.tpad.gameObject.SetActive(true);
			this.targeter.combatCam = this.TPCam;
			this.inCombat = true;
			this.lookTarget = this.currentCoverPoint.transform.position;
			joystick.SetActive(false);
			lookTpad.SetActive(false);
			TutorialMissionController.Instance.ActiveArrow(false);

			if (this.OnCombatStart != null) {
				this.OnCombatStart();
			}
		}
	}

	/// <summary>
	/// Reverses EncounterSetup. Unsubscribing WasReachedTarget means later AI arrivals no longer
	/// set cover poses. The trigger collider is already off, so the encounter cannot start again.
	/// </summary>
	private void EncounterEnd() {
		if (this.inCombat) {
			playerControl.SetNormalState();
            this.tpad.gameObject.SetActive(false);
			this.TPCam.enabled = true;
			this.TPCam.tag = "MainCamera";
            
			this.inCombat = false;
            combatStarted = false;
            joystick.SetActive(true);
			lookTpad.SetActive(true);

            playerCharacterControl.WasReachedTarget -= ReachedPoint;
            PlCtrl.I.SetUserControl();
            FreeLookCam.I.SetMode(CameraState.HANDLE);
            TutorialMissionController.Instance.ActiveArrow(true);
            if (this.OnCombatEnd != null) {
				this.OnCombatEnd();

            }
			
			// Disabling the component stops FixedUpdate and runs OnDisable, which drops the
			// EndTouch handler and clears the button triggers.
			this.enabled = false;
			
			
		}
	}

	
	/// <summary>
	/// Does nothing while the player is running between covers. With ammo, a swipe past threshold
	/// 0.5 or a held button either aims and fires (an enemy is selected) or moves between covers
	/// (none is selected). With no input, the player turns back into cover. With an empty gun, a
	/// reload starts once.
	/// </summary>
	private void PlayerPosition() {
		if (!this.running) {
			if (this.playerControl.gun.currentAmmo > 0) {
				if (this.tpad.CheckRelativeSwipeLength(0.5f) > 0 || pressed) {
					if (this.selectedEnemy != null)  {
						// Firing needs the button held and the block flag for this cover type
						// unset: left for TALL_L, right for TALL_R, up for LOW. TALL_B and other
						// types never fire here.
						if (this.currentCoverPoint.type == CoverType.TALL_L && (pressed && !this.blockSwipeLeft) || (this.currentCoverPoint.type == CoverType.TALL_R && (pressed && !this.blockSwipeRight)) || (this.currentCoverPoint.type == CoverType.LOW && (pressed && !this.blockSwipeUp))) {
							// On the first firing step outOfCover is still false, so the player
							// turns toward the previous lookTarget. From the next step on, the aim
							// follows the enemy's targetPos.
							if (this.outOfCover) {
								Vector3 position = this.selectedEnemy.GetComponent<EnStrangerScr>().targetPos.position;
								switch (this.currentCoverPoint.type) {
								case CoverType.TALL_R:
									// Takes 0.4 times the x component of the player's right vector
									// away from both target coordinates here; TALL_L adds it
									// instead. Y is kept at the player's height so LookRotation
									// only yaws.
									this.lookTarget = new Vector3(position.x - (playerTransform.right * 0.4f).x, playerTransform.position.y, position.z - (this.playerTransform.right * 0.4f).x);
									break;
								case CoverType.TALL_L:
									this.lookTarget = new Vector3(position.x + (this.playerTransform.right * 0.4f).x, this.playerTransform.position.y, position.z + (this.playerTransform.right * 0.4f).x);
									break;
								case CoverType.TALL_B:
									break;
								case CoverType.LOW:
									this.lookTarget = new Vector3(position.x, this.playerTransform.position.y, position.z);
									break;
								default:
									this.lookTarget = new Vector3(position.x, this.playerTransform.position.y, position.z);
									break;
								}
							}
							// The Slerp factor is fixedDeltaTime*8, so with a 0.02 s step the
							// player turns 0.16 of the remaining angle each step.
							this.playerTransform.rotation = Quaternion.Slerp(this.playerTransform.rotation, Quaternion.LookRotation((this.lookTarget - this.playerTransform.position)), Time.fixedDeltaTime * 8f);
							this.outOfCover = true;
							this.playerControl.StartShooting();
						}
					} else {
						this.playerControl.StopShooting();
						// A result of 2 moves to the next index unless already on the last point
						// or blockSwipeLeft is set. Setting running blocks input until
						// ReachedPoint.
						if (this.tpad.CheckRelativeSwipeLength(0.5f) == 2 && this.currentCoverIndex < this.combatLines[this.currentLineIndex].linePoints.Length - 1 && !this.blockSwipeLeft) {
							this.currentCoverIndex++;
							this.running = true;
							this.playerControl.NoCover();
							if (this.OnLeaveCover != null) {
								this.OnLeaveCover();
							}
							this.playerCharacterControl.SetTarget(this.combatLines[this.currentLineIndex].linePoints[this.currentCoverIndex].gameObject.transform);
							this.currentCoverPoint = this.combatLines[this.currentLineIndex].linePoints[this.currentCoverIndex];
							this.lookTarget = this.currentCoverPoint.transform.position;
						} else if (this.tpad.CheckRelativeSwipeLength(0.5f) == 1 && this.currentCoverIndex > 0 && !this.blockSwipeRight) {
							this.currentCoverIndex--;
							this.running = true;
							this.playerControl.NoCover();
							if (this.OnLeaveCover != null) {
								this.OnLeaveCover();
							}
							this.playerCharacterControl.SetTarget(this.combatLines[this.currentLineIndex].linePoints[this.currentCoverIndex].gameObject.transform);
							this.currentCoverPoint = this.combatLines[this.currentLineIndex].linePoints[this.currentCoverIndex];
							this.lookTarget = this.currentCoverPoint.transform.position;
						}
					}
				} else {
					// With no input, the player turns to face along the cover point's negative
					// forward axis.
					this.outOfCover = false;
					this.playerControl.StopShooting();
					if (!this.outOfCover) {
						this.lookTarget = this.currentCoverPoint.transform.position - this.currentCoverPoint.transform.forward;
					}
					this.playerTransform.rotation = Quaternion.Slerp(this.playerTransform.rotation, Quaternion.LookRotation(this.lookTarget - this.playerTransform.position), Time.fixedDeltaTime * 8f);
				}
			} else if (!playerControl.IsReloading()) {
				playerControl.StartReload();
			}
		}
	}

	/// <summary>
	/// Advances to the next line, or ends the encounter after the last one. The cover index is
	/// clamped to the new line's length: index 3 going into a line of 2 points becomes 1. Calling
	/// CheckLineCompletion again skips straight past a line whose enemies are already dead or whose
	/// enemy list is empty.
	/// </summary>
	private void OnLineComplete() {
		this.currentLineIndex++;
		if (this.currentLineIndex > this.combatLines.Length - 1) {
			this.EncounterEnd();
		} else {
			if (this.combatLines[this.currentLineIndex].linePoints.Length - 1 < this.currentCoverIndex) {
				this.currentCoverIndex = this.combatLines[this.currentLineIndex].linePoints.Length - 1;
			}
			this.currentCoverPoint = this.combatLines[this.currentLineIndex].linePoints[this.currentCoverIndex];
			this.running = true;
			playerControl.SetNormalState();
			this.playerCharacterControl.SetTarget(this.combatLines[this.currentLineIndex].linePoints[this.currentCoverIndex].gameObject.transform);
			this.lookTarget = this.currentCoverPoint.transform.position;
			this.CheckLineCompletion();
		}
	}

	
	private void EnemyDeath() {
		if (this.OnEnemyDeath != null) {
			this.OnEnemyDeath();
		}
		this.CheckLineCompletion();
	}
	/// <summary>
	/// Every death clears the selection and resets the pad, so the player must tap a new target.
	/// The flag is the AND of IsDead over the line, so an empty enemy array counts as complete.
	/// </summary>
	private void CheckLineCompletion() {
		bool lineCleared = true;
		this.targeter.target = this.selectedEnemy = null;
        this.tpad.SetDefault();
		foreach (EnStrangerScr enStrangerScr in this.combatLines[this.currentLineIndex].lineEnemies) {
			lineCleared = (lineCleared && enStrangerScr.IsDead());
		}
		if (lineCleared) {
			this.OnLineComplete();
		}
	}

	/// <summary>
	/// currentCoverPoint and currentCoverIndex are the point at defaultStartingPointIndex that
	/// Start stored. Disabling the collider makes the encounter start only once.
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag("Player")) {
            currentCoverPoint = this.combatLines[this.currentLineIndex].linePoints[this.currentCoverIndex];
            this.combatStarted = true;
            PlCtrl.I.SetAIControl();
            playerCharacterControl.SetTarget(this.combatLines[this.currentLineIndex].linePoints[this.defaultStartingPointIndex].gameObject.transform);
            this.currentCoverIndex = this.defaultStartingPointIndex;
			base.GetComponent<BoxCollider>().enabled = false;
		}
	}

	public bool IsInCombat() {
		return inCombat;
	}

	/// <summary>
	/// Casts through everything within 1000 units and keeps the nearest hit that is tagged Team1
	/// and has a living EnStrangerScr parent. A default RaycastHit has no collider, which stands
	/// for "none yet". A tap that hits nothing clears the selection. A valid hit on another line
	/// leaves the selection unchanged.
	/// </summary>
	private void GetEnemyByRaycast(Vector2 pointerPos) {
		if (this.combatStarted) {
			RaycastHit raycastHit = new RaycastHit();
			RaycastHit[] rays = Physics.RaycastAll(this.TPCam.ScreenPointToRay(pointerPos), 1000);
			for (int i = 0; i < rays.Length; i++) {
				if (rays[i].collider.gameObject.GetComponentInParent<EnStrangerScr>() != null && rays[i].collider.CompareTag("Team1") &&
					!rays[i].collider.gameObject.GetComponentInParent<EnStrangerScr>().IsDead()) {
					if (raycastHit.collider != null) {
						if (raycastHit.distance > rays[i].distance) {
							raycastHit = rays[i];
						}
					} else {
						raycastHit = rays[i];
					}
				}	
			}
			if (raycastHit.collider != null) {
				if (this.selectHighlighted == false) {
					if (raycastHit.collider.gameObject.GetComponentInParent<EnStrangerScr>().GetLine() == this.currentLineIndex) {
						this.selectedEnemy = raycastHit.collider
							.gameObject.GetComponentInParent<EnStrangerScr>().gameObject;
						this.targeter.target = this.selectedEnemy.GetComponentInParent<EnStrangerScr>().targetPos.gameObject;
						this.selectedEnemy.GetComponentInParent<EnStrangerScr>().StopHighLight();
					}
				} else {
					if (raycastHit.collider.gameObject.GetComponentInParent<EnStrangerScr>().GetLine() == this.currentLineIndex) {
						if (raycastHit.collider.gameObject.GetComponentInParent<EnStrangerScr>().highlighted) {
							this.selectedEnemy = raycastHit.collider
							.gameObject.GetComponentInParent<EnStrangerScr>().gameObject;
							this.targeter.target = this.selectedEnemy.GetComponentInParent<EnStrangerScr>().targetPos.gameObject;
							this.selectedEnemy.GetComponentInParent<EnStrangerScr>().StopHighLight();
						}
					}
				}
			} else {
				this.targeter.target = this.selectedEnemy = null;
			}
		}
	}

	/// <summary>
	/// Reports whether the player is in cover, which is the inverse of outOfCover; outOfCover is
	/// true while firing and false once input stops.
	/// </summary>
	public bool IsInCover() {
		return !this.outOfCover;
	}

	public CoverType GetCoverType() {
		if (this.currentCoverPoint != null) {
			return this.currentCoverPoint.GetCoverType();
		}
		// NONE is returned before any cover point has been assigned.
		return CoverType.NONE;
	}

	public bool IsEnemySelected() {
		if (this.selectedEnemy != null) {
			return true;
		}
		return false;
	}

	public int GetCoverLineLength() {
		return this.combatLines[this.currentLineIndex].linePoints.Length;
	}

	public int GetCoverIndex() {
		return this.currentCoverIndex;
	}

	/// <summary>
	/// Ignored until combat has started. Clearing running lets PlayerPosition handle input again.
	/// OnCoverRight is raised after the pose is set, while OnCoverLeft and OnCoverLow are raised
	/// before it.
	/// </summary>
	private void ReachedPoint() {
		if (this.combatStarted) {
			if (this.ReachTargetCover != null) {
				this.ReachTargetCover();
			}
			
			this.running = false;
			switch (this.currentCoverPoint.type) {
			case CoverType.TALL_R:
				this.playerControl.SetCoverRight();
				if (this.OnCoverRight != null) {
					this.OnCoverRight();
				}
				break;
			case CoverType.TALL_L:
				if (this.OnCoverLeft != null) {
					this.OnCoverLeft();
				}
				this.playerControl.SetCoverLeft();
				break;
			case CoverType.TALL_B:
				break;
			case CoverType.LOW:
				if (this.OnCoverLow != null) {
					this.OnCoverLow();
				}
				this.playerControl.StartCrouching();
				break;
			default:
				break;
			}
		}
	}

	public int GetCurrentLine()
	{
		return this.currentLineIndex;
	}

	/// <summary>
	/// The tutorial modes each set all four flags. Left gates swipe result 2 and firing from
	/// TALL_L, right gates result 1 and firing from TALL_R, up gates firing from LOW, and tap gates
	/// enemy selection.
	/// </summary>
	public void SetNormalMode() {
		this.blockSwipeLeft = false;
		this.blockSwipeRight = false;
		this.blockSwipeUp = false;
		this.blockTap = false;
	}

	public void SetOnlyTapMode() {
		this.blockSwipeLeft = true;
		this.blockSwipeRight = true;
		this.blockSwipeUp = true;
		this.blockTap = false;
	}

	public void SetOnlySwipeRightMode() {
		this.blockSwipeLeft = true;
		this.blockSwipeRight = false;
		this.blockSwipeUp = true;
		this.blockTap = true;
	}

	public void SetOnlySwipeHorizontalMode() {
		this.blockSwipeLeft = false;
		this.blockSwipeRight = false;
		this.blockSwipeUp = true;
		this.blockTap = true;
	}

	public void SetOnlySwipeLeftMode() {
		this.blockSwipeLeft = false;
		this.blockSwipeRight = true;
		this.blockSwipeUp = true;
		this.blockTap = true;
	}

	public void SetOnlySwipeUpMode() {
		this.blockSwipeLeft = true;
		this.blockSwipeRight = true;
		this.blockSwipeUp = false;
		this.blockTap = true;
	}

	/// <summary>
	/// In this mode a tap selects only an enemy whose highlighted flag is set.
	/// </summary>
	public void SetSelectOnlyHighlightedMode() {
		this.selectHighlighted = true;
	}

	public void SetSelectAnyoneMode() {
		this.selectHighlighted = false;
	}

	/// <summary>
	/// enemyIndex indexes the current line's enemies. Selecting that enemy later calls
	/// StopHighLight on it.
	/// </summary>
	public void HighLightLineEnemy(int enemyIndex) {
		this.combatLines[this.currentLineIndex].lineEnemies[enemyIndex].highlighted = true;
	}
	/// <summary>
	/// Clearing pressed stops a hold that began before combat from firing at once.
	/// </summary>
	private void EnableButton() {
        if(ShootButton)
		ShootButton.SetActive(true);
		pressed = false;
	}

	private void DisableButton() {
        if (ShootButton)
            ShootButton.SetActive(false);
	}

	private void SetPressed(bool isPressed) {
		pressed = isPressed;
	}

	/// <summary>
	/// Clearing first stops repeated enables from stacking entries, but it also removes every other
	/// trigger on that EventTrigger. Pointer down sets pressed and pointer up clears it.
	/// </summary>
	private void EnableButtonTrigger() {
		DisableButtonTrigger();
		if (!ShootButtonEventTrigger) {
			return;
		}

		EventTrigger.Entry entryDown = new EventTrigger.Entry {
			eventID = EventTriggerType.PointerDown
		};
		entryDown.callback.RemoveAllListeners();
		entryDown.callback.AddListener((eventData) => {
			SetPressed(true);
		});

		EventTrigger.Entry entryUp = new EventTrigger.Entry {
			eventID = EventTriggerType.PointerUp
		};
		entryUp.callback.RemoveAllListeners();
		entryUp.callback.AddListener((eventData) => {
			SetPressed(false);
		});
		ShootButtonEventTrigger.triggers.Add(entryDown);
		ShootButtonEventTrigger.triggers.Add(entryUp);
	}

	private void DisableButtonTrigger() {
		if (ShootButtonEventTrigger) {
			ShootButtonEventTrigger.triggers.Clear();
		}
	}
	/// <summary>
	/// Starts true, so input is ignored until the first ReachedPoint after combat starts.
	/// </summary>
	private bool running = true;

	public int defaultStartingPointIndex;

	public GameObject joystick;
	public GameObject lookTpad;
	
	public GameObject player;
	public Camera TPCam;
	
	public TargeterController targeter;

	public CoverControlTouchPad tpad;
	
	public CoverSysScr.CoverLine[] combatLines;
	
	private bool inCombat;
	
	private bool combatStarted;

	private bool outOfCover;

	private bool blockSwipeRight;

	private bool blockSwipeLeft;

	private bool blockSwipeUp;

	private bool blockTap;

	private bool selectHighlighted;

	/// <summary>
	/// Index into the current line's linePoints; OnLineComplete clamps it when the next line is
	/// shorter.
	/// </summary>
	private int currentCoverIndex;

	private int currentLineIndex;

	private float gunTimer;

	private Vector2 currentPointerPos;

	private Vector3 combatCamInitialPos;

	private Vector3 lookTarget;

	private Quaternion combatCamInitialRot;

	private GameObject selectedEnemy;

	private CoverPoint currentCoverPoint;

	private FreeLookCam cameraRig;

	private CoverCombatMainCharController playerControl;

	public GameObject ShootButton;

	private EventTrigger ShootButtonEventTrigger;

	private ImprovedAICharacterControl playerCharacterControl;

	private Transform playerTransform;

	/// <summary>
	/// True while the shoot button is held, as set by the pointer down and up triggers.
	/// </summary>
	private bool pressed = false;
	
}
