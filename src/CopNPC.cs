/*
 * Drives a police NPC through a state machine held in behaviorType. DetectEnemy runs once a second
 * from OnEnable. It picks up the player when in range and wanted stars are above zero, and
 * otherwise hands off to MobState, which moves between running, melee, pistol fire, searching and
 * patrol. SetParametersForCop must run after spawning, since it fills the squared ranges that
 * every distance check uses. Shot and death events from ShootCtrlSctN pull the cop toward a point.
 * Death runs StopChecking, which removes the cop from controller and deactivates it three seconds
 * later.
 */
using System;
using System.Collections;
using UnityEngine;

public class CopNPC : WlkrMainCtrl
{
	[HideInInspector]
	public bool HaveGun;

	private Animator m_Animator;

    public PropertiesWeapon Gun;

	public PolicemanState behaviorType;	

	private CharAbout character;

	/// <summary>
	/// Melee reach. SetParametersForCop squares it into sqrDistance, so 0.95 becomes 0.9025 and
	/// replaces the 0.9 starting value.
	/// </summary>
	private float distance = 0.95f;
	private float sqrDistance = 0.9f;
	/// <summary>
	/// Damage per pistol hit on the player. Traffic cars take half of it by integer division, so 10
	/// gives 5.
	/// </summary>
	private int distanceGunAttackDamage = 10;

    [HideInInspector]
	public float runSpeed = 0.6f;
    [HideInInspector]
	public float walkSpeed = 0.4f;
    [HideInInspector]
	public float visibilityRadius = 100f;

	private bool fightMode;
    /// <summary>
    /// Setting true also forces the Attack state; setting false leaves behaviorType as it is.
    /// </summary>
    public bool FightMode {
        get {
            return fightMode;
        }
        set {
            fightMode = value;
            if (value)
                behaviorType = PolicemanState.Attack;
        }
    }
    public float MoveSpeed {
        get {
            return AI.Agent.speed;
        }
        set {
            // Values outside 0 to 1 are dropped without change, so a runSpeed of 1.5 would leave
            // the agent at its old speed.
            if (0f <= value && value <= 1f)
                AI.Agent.speed = value;
        }
    }

	private DmgScr damager;	

	private Transform targetPos;
	private Vector3 targetCoordinates;

	[HideInInspector]
	public Transform selfTrans;
	[HideInInspector]
	public GameObject selfGO;
	private HealScr targetHealther;
	[HideInInspector]
	public HealScr myHealther;
	private Vector3 toTarget;

	private Collider mainCollider;
	private Rigidbody body;

	private int attackType;
	private RaycastHit hit;
	/// <summary>
	/// Square of visibilityRadius, filled only by SetParametersForCop. Until then it is zero, and
	/// every range test against it in DetectEnemy and SearchingTarget fails.
	/// </summary>
	private float sqrVisibilityRadius;
	/// <summary>
	/// True while a SearchTarget coroutine runs. It keeps StartSearching from starting a second one
	/// and tells StopSearching there is one to stop.
	/// </summary>
	private bool rotated;
	private IEnumerator searching;
	
	public bool createForPursuit;	
	public GameObject PoliceIcon;
    
    [HideInInspector]
    public CopContrlN controller;

    private Transform playerTransform;
	/// <summary>
	/// Countdown lowered by one per DetectEnemy tick. While it is above zero it holds off
	/// SearchingTarget and, beyond close range, the RunToTarget checks.
	/// </summary>
	private float actionTimer;
	/// <summary>
	/// True while ShootingFromPistol runs, so the Attack state starts that coroutine only once.
	/// </summary>
	private bool gunAttack;

    private MovementType moveType;

    private bool isDisabled;

    private HealScr hpControl;

	protected override void Awake() {
        hpControl = GetComponent<HealScr>();

        IgnoreWalking = true;
        
        base.Awake();
        moveType = MovementType.Idle;

		mainCollider = GetComponent<CapsuleCollider>();
		m_Animator = GetComponent<Animator>();
		
		character = GetComponent<CharAbout>();
		
		body = GetComponent<Rigidbody>();
		damager = GetComponent<DmgScr>();

		selfTrans = transform;
		selfGO = gameObject;
		// Set here too: a pursuer is set on the player right after Instantiate, before its Start.
		playerTransform = PlScrN.Info.TF;
		
		myHealther = GetComponent<HealScr>();
		// On death ViewBlood hides the icon and starts shutdown, and ShootCtrlSctN is notified
		// through CheckPedestriansAfterDeath.
		myHealther.OnDeath += ViewBlood;
		myHealther.OnDeath += ShootCtrlSctN.Instance.CheckPedestriansAfterDeath;
		
		// Zero forward speed and attack type 0 hide the gun and start the cop standing still.
		SetAnimatorState(true, 0f, 0);

		ClearTarget();

        if (CrshPlayer.Instance != null)
            CrshPlayer.Instance.AddMeshToList(GetComponentInChildren<SkinnedMeshRenderer>());
	}

	protected void Start() {
        playerTransform = PlScrN.Info.TF;
	}

	protected override void OnEnable() {
		base.OnEnable();
		body.isKinematic = false;
		// DetectEnemy runs at once and then every second until OnDisable cancels it, and
		// actionTimer counts these ticks.
		InvokeRepeating("DetectEnemy", 0f, 1f);
		if (PoliceIcon != null)
			PoliceIcon.SetActive(true);

		// A shot or death elsewhere sends the cop toward its source unless it is busy. OnDisable
		// removes the same handlers so an inactive cop is not called.
		ShootCtrlSctN.Instance.Shoots += RunningAfterShooting;
		ShootCtrlSctN.Instance.Death += RunningAfterShooting;

        character.MoveControl.WasFallBack += CopFallBack;
	}

	protected override void OnDisable() {
		base.OnDisable();
		StopShooting();
		CancelInvoke("DetectEnemy");      
		// Also stops any search, fall-back timer or DisableCop wait still pending.
		StopAllCoroutines();

		ShootCtrlSctN.Instance.Shoots -= RunningAfterShooting;
		ShootCtrlSctN.Instance.Death -= RunningAfterShooting;

        character.MoveControl.WasFallBack -= CopFallBack;
	}

	/// <summary>
	/// Death handler. CopFallBack starts a seven second timer, but StopChecking's StopAllCoroutines
	/// cuts it unless a DisableCop wait is already pending.
	/// </summary>
	private void ViewBlood(GameObject sender) {
		if (PoliceIcon != null)
			PoliceIcon.SetActive(false);

		ClearTarget();
		CopFallBack();
		StopChecking();
	}

	/// <summary>
	/// Passing false puts the cop on its walking patrol at walkSpeed. Passing true leaves it Idle
	/// with the agent at speed zero.
	/// </summary>
	public void SetIgnoreWalking(bool ignore) {
        IgnoreWalking = ignore;
		if (!IgnoreWalking) {
			behaviorType = PolicemanState.Patrol;			
            moveType = MovementType.Walk;
			MoveSpeed = walkSpeed;
            GoNext();
		} else {
            behaviorType = PolicemanState.Idle;
            moveType = MovementType.Idle;
			MoveSpeed = 0f;
		}
	}

	/// <summary>
	/// Removes the cop from the controller and shuts it down; the isDisabled guard keeps a repeated
	/// call from stopping the running DisableCop coroutine or starting a second one.
	/// </summary>
	public void StopChecking() {
        controller.DeletePolice(this);
		MoveSpeed = 0f;
		DisableComponents();
        StopShooting();
        StopSearching();
        rotated = false;
        
        CancelInvoke("DetectEnemy");
        if (!isDisabled) {
            StopAllCoroutines();
            StartCoroutine(DisableCop());
        }
	}

    /// <summary>
    /// Holds isDisabled true for the three second wait so StopChecking will not restart it. The
    /// flag is cleared before SetActive(false), which triggers OnDisable.
    /// </summary>
    private IEnumerator DisableCop() {
        isDisabled = true;
        yield return new WaitForSeconds(3f);
        isDisabled = false;
        gameObject.SetActive(false);
    }

    private void DisableComponents() {
        mainCollider.enabled = false;
    }

	/// <summary>
	/// Locks onto a moving transform. Walking is ignored, the current position is saved as a
	/// fallback point, and the target's HealScr is kept for the alive checks.
	/// </summary>
	public void SetTarget(Transform t) {
		IgnoreWalking = true;
        targetPos = t;
        targetCoordinates = targetPos.position;
        targetHealther = targetPos.GetComponent<HealScr>();

        AI.AITypeTarget = ImprovedAICharacterControl.TypeAITarget.Dynamic;
        AI.SetTarget(targetPos);
        AI.LookAtTarget();
	}

    /// <summary>
    /// Without a target and outside FallBack it only looks for the player within the square root of
    /// two times visibilityRadius, about 14.1 units for a radius of 10. In every other case it
    /// counts down actionTimer. While the cop lives and is not falling back, SearchingTarget gets
    /// the first chance, and MobState runs only if that did not already run it.
    /// </summary>
    private void DetectEnemy() {
        if (behaviorType != PolicemanState.FallBack && targetPos == null) {
            if ((selfTrans.position - playerTransform.position).sqrMagnitude < 2f * sqrVisibilityRadius  && controller.Stars > 0) {
                StopSearching();
				SetTarget(playerTransform);
                behaviorType = PolicemanState.RunToTarget;
            }
        } else {
            if (actionTimer > 0f)
                actionTimer -= 1f;

            if (hpControl.HP > 0 && behaviorType != PolicemanState.FallBack && !SearchingTarget()) {
                MobState();
            }
        }
    }

	/// <summary>
	/// Returns true and switches to Attack on the player when actionTimer has run out, stars are
	/// above zero, and the player or the player's car is within about 1.73 times visibilityRadius
	/// (three times its square). It calls MobState itself, so callers skip their own step on true.
	/// </summary>
	private bool SearchingTarget() {
		if (actionTimer <= 0f && controller.Stars > 0) {
            if ((selfTrans.position - playerTransform.position).sqrMagnitude < 3f * sqrVisibilityRadius || 
                (controller.userInCar && (selfTrans.position - controller.UserCarTransform.position).sqrMagnitude < 3f * sqrVisibilityRadius)) {
                StopSearching();
				fightMode = true;
                behaviorType = PolicemanState.Attack;
				SetTarget(playerTransform);
                MobState();
                return true;
            }
		}
        return false;
	}

    private void StopSearching() {
        // StopCoroutine needs the same IEnumerator that StartSearching stored, so only the running
        // search is stopped.
        if (rotated) {
            m_Animator.SetBool("Find", false);
            rotated = false;
            StopCoroutine(searching);
        }
    }

    private void StartSearching(float min, float max) {
        if (!rotated) {
            searching = SearchTarget(min, max);
            StartCoroutine(searching);
        }
    }

    /// <summary>
    /// Random duration between minTime and maxTime, polling SearchingTarget every 0.1 seconds, so
    /// 10 to 20 seconds is about 100 to 200 polls. A poll that finds the player stops this
    /// coroutine through StopSearching. Otherwise the cop resumes patrol, except a pursuit cop,
    /// which stays in Search.
    /// </summary>
    private IEnumerator SearchTarget(float minTime, float maxTime) {
        rotated = true;
        float timer = UnityEngine.Random.Range(minTime, maxTime);
		
		m_Animator.SetBool("Find", true);
		
        while (timer > 0f) {
			SearchingTarget();
            timer -= 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
        yield return null;
		
        m_Animator.SetBool("Find", false);
        rotated = false;
		
        if (!createForPursuit) {
            PatrolFurther();
		}
	}
    
    /// <summary>
    /// Advances behaviorType by one step: each case reads the squared distance to targetPos and
    /// then changes state, starts movement or starts an attack. All thresholds are squared, so
    /// sqrVisibilityRadius * 0.5 means about 0.71 times the radius.
    /// </summary>
    private void MobState() {
        switch(behaviorType) {
            case PolicemanState.Search:
                SearchingTarget();
                break;
            case PolicemanState.Idle:
                // Beyond search range a regular cop returns to patrol. An armed cop runs in when
                // at least about 0.89 of the radius away (0.8 of its square), goes to melee inside
                // reach when the player is on foot, and otherwise attacks from where it stands.
                if (targetPos != null) {
                    toTarget = targetPos.position - selfTrans.position;

                    float sqrMagnitude = toTarget.sqrMagnitude;
                    if (sqrMagnitude >= 3f * sqrVisibilityRadius && !createForPursuit) {
                        behaviorType = PolicemanState.Patrol;
                    } else if (HaveGun) {
                        if (sqrMagnitude >= sqrVisibilityRadius * 0.8f) {
                            StartRunToTarget();
                        } else if (sqrMagnitude <= sqrDistance && !controller.userInCar) {
                            HaveGun = false;
                            behaviorType = PolicemanState.Attack;
                        } else {
                            if (createForPursuit)
                                HaveGun = true;
                            behaviorType = PolicemanState.Attack;
                        }
                    } else {
                        // An unarmed cop attacks only inside melee reach and otherwise runs in.
                        if (sqrMagnitude < sqrDistance) {
                            behaviorType = PolicemanState.Attack;
                        } else if (sqrMagnitude >= sqrDistance) {
                            StartRunToTarget();
                        }
                    }
                }
                break;
            case PolicemanState.Moving:
                // The path is refreshed until the cop is close enough. It then stops and switches
                // to Attack, drawing the pistol when armed and the player is on foot.
                if (targetPos != null && behaviorType != PolicemanState.FallBack) {
                    toTarget = targetPos.position - selfTrans.position;
                    if (toTarget.sqrMagnitude >= 3f * sqrVisibilityRadius && !createForPursuit) {
                        PatrolFurther();
                    } else if (HaveGun) {
                        if (toTarget.sqrMagnitude >= sqrVisibilityRadius * 0.5f) {
                            SetTargetParams(targetPos, Vector3.zero, false);
                        } else {
                            StopMoving();
                            moveType = MovementType.Idle;
                            behaviorType = PolicemanState.Attack;

                            SetAnimatorState(true, 0f, -1);

                            if (!controller.userInCar) {
                                SetAttackType(2);
                                selfTrans.LookAt(targetPos);
                            }
                        }
                    } else {
                        if (toTarget.sqrMagnitude >= sqrDistance) {
                            SetTargetParams(targetPos, Vector3.zero, false);
                        } else {
                            StopMoving();

                            SetAnimatorState(true, 0f, -1);
                            behaviorType = PolicemanState.Attack;
                        }
                    }
                }
                break;
            case PolicemanState.Attack:
                if (!CheckHealthForTarget())
                    return;

                // HaveGun follows the wanted level, which later steers Idle, Moving and
                // RunToTarget toward melee when stars are zero.
                HaveGun = controller.Stars > 0;

                if (targetPos == null) {
                    StopMoving();

                    // A lost target starts a 10 to 20 second search.
                    StartSearching(10f, 20f);
                    behaviorType = PolicemanState.Search;
                } else {
                    if (moveType != MovementType.Idle)
                        moveType = MovementType.Idle;

                    toTarget = targetPos.position - selfTrans.position;
                    // There are three bands. At or beyond the visibility radius the cop stops
                    // firing and runs in. Within melee reach it switches once to attack type 1,
                    // also zeroing forward speed while the player drives. Between the two it
                    // stands and fires.
                    if (toTarget.sqrMagnitude >= sqrVisibilityRadius) {
                        StopShooting();
                        StartRunToTarget();
                    } else if (toTarget.sqrMagnitude <= sqrDistance) {
					
                        if (attackType == 0 || attackType == 2) {
                            HaveGun = false;
                            StopShooting();

							if (!controller.userInCar)
                            	SetAttackType(1);
							else
								SetAnimatorState(true, 0.0f, 1);

                            selfTrans.LookAt(targetPos);
                        }

                    } else {
                        // gunAttack keeps the coroutine from being restarted each second, and
                        // SetTarget re-aims the agent at the target.
                        if (!gunAttack) {
                            StopMoving();

							SetAnimatorState(true, 0f, -1);

                            StartCoroutine("ShootingFromPistol");
                            SetTarget(targetPos);
                        }

                       selfTrans.LookAt(targetPos);
                    }
                }

                break;
            case PolicemanState.RunToTarget:
                if (!CheckHealthForTarget())
                    return;

                // A null transform together with zero coordinates is read as no target at all, so
                // the cop is dropped from controller.
                if (targetPos == null && targetCoordinates == Vector3.zero) {
                    controller.DeletePolice(this);
                } else {
                    if (MoveSpeed == 0f)
                        StartRunToTarget();

                    // This local distance hides the melee field. It uses the live transform when
                    // there is one and the saved point otherwise.
                    float distance = ((targetPos != null ? targetPos.position : targetCoordinates) - selfTrans.position).sqrMagnitude;
                    
                    // Checks happen when actionTimer has run out or within about 2.24 units
                    // (squared 5).
                    if (actionTimer <= 0f || distance < 5f) {

                        if (!SearchingTarget()) {
                            // For a radius of 10, the cop stops at or under 50 squared units
                            // (about 7.07 units) and gives up at 400 (20 units).
                            if (distance <= sqrVisibilityRadius * 0.5f) {                                
                                StopSearching();
                                StopMoving();

                                SetAnimatorState(true, 0f, -1);

                                if (targetPos != null) {
                                    if (HaveGun)
                                        behaviorType = PolicemanState.Attack;
                                    else {
                                        // Unarmed cops keep closing in, and StartRunToTarget keeps
                                        // the state at RunToTarget.
                                        StartRunToTarget();
                                    }
                                } else {
                                    behaviorType = PolicemanState.Search;
                                    StartSearching(10, 15);
                                }
                            } else if (distance >= sqrVisibilityRadius * 4) {
                                if (!createForPursuit) {
                                    behaviorType = PolicemanState.Patrol;
                                } else {
                                    controller.DeletePolice(this);
                                }
                            } else if (distance < 5f) {
                                if (targetPos != null) {
                                    behaviorType = PolicemanState.Attack;
                                } else {
                                    behaviorType = PolicemanState.Search;
                                    StartSearching(10, 15);
                                }
                            }
                        }
                    }
                }
                break;
            case PolicemanState.Patrol:
                PatrolFurther();
                break;
        }
    }

    private bool CheckHealthForTarget() {
        // A missing HealScr counts as alive here, unlike in CheckTargetHealth.
        if (targetHealther != null && !targetHealther.isLived) {
            ClearTargetAndPatrol();
            return false;
        }
        return true;
    }

    private void CopFallBack() {
        behaviorType = PolicemanState.FallBack;
        StopShooting();
        StartCoroutine(SetStateToIdle());
    }

    /// <summary>
    /// Seven seconds after a fall-back the cop returns to Idle, and DetectEnemy resumes MobState
    /// from there.
    /// </summary>
    private IEnumerator SetStateToIdle() {
        yield return new WaitForSeconds(7.0f);
        behaviorType = PolicemanState.Idle;
    }

    /// <summary>
    /// moveType is set to Idle even while running. MoveSpeed accepts runSpeed only when it lies in
    /// 0 to 1.
    /// </summary>
    private void StartRunToTarget() {
        moveType = MovementType.Idle;
        behaviorType = PolicemanState.RunToTarget;
        MoveSpeed = runSpeed;
        SetAnimatorState(true, MoveSpeed, -1);
        AI.Move();
    }
	
	public void CheckTargetHealth() {
        // Here a target without HealScr counts as dead and is dropped.
        if (targetHealther == null || !targetHealther.isLived) {
            ClearTargetAndPatrol();
        }
    }
    
    public void DeleteTarget() {
        ClearTargetAndPatrol();
    }

    private void ClearTargetAndPatrol() {
        ClearTarget();
        PatrolFurther();
    }

    private void PatrolFurther() {
        // Clearing createForPursuit turns a pursuit cop into a regular one, so later range losses
        // send it back to patrol instead of deleting it.
        createForPursuit = false;

        behaviorType = PolicemanState.Moving;
        moveType = MovementType.Walk;

        StopShooting();

        MoveSpeed = walkSpeed;
        GoNext();
    }

    private void ClearTarget() {
        // Zero coordinates together with a null targetPos is what RunToTarget reads as no target.
        actionTimer = 0f;
        StopShooting();
        
        targetHealther = null;
        targetPos = null;
        targetCoordinates = Vector3.zero;
    }
    
    private void StopMoving() {
        // AI.Stop runs only while the agent component exists and is enabled.
        if (AI.enabled && AI.Agent != null && AI.Agent.enabled)
            AI.Stop();
    }
    
    /// <summary>
    /// Handler for the ShootCtrlSctN Shoots and Death events. The sender's position becomes a
    /// static point to run to.
    /// </summary>
    public void RunningAfterShooting(GameObject sender) {
        if (behaviorType != PolicemanState.Attack && 
            behaviorType != PolicemanState.FallBack && 
            behaviorType != PolicemanState.RunToTarget) {
            RunningToTarget(sender.transform.position);
        }
    }
    
    /// <summary>
    /// Point targets are static: the agent heads to a fixed position and targetPos stays null. On
    /// arrival RunToTarget searches instead of attacking.
    /// </summary>
    public void RunningToTarget(Vector3 pointTransform) {
        if (behaviorType != PolicemanState.Attack && 
            behaviorType != PolicemanState.RunToTarget) { 
            SetTargetParams(null, pointTransform, true);
        }
    }
    
    public void RunningToTarget(Transform pointTransform) {
        if (behaviorType != PolicemanState.Attack && 
            behaviorType != PolicemanState.RunToTarget) { 
            SetTargetParams(pointTransform, Vector3.zero, false);
        }
    }

    /// <summary>
    /// Clears any search and attack and stores either the transform or the point. The target type
    /// is set last so it overrides the Dynamic type that SetTarget applies, and then the run
    /// starts.
    /// </summary>
    public void SetTargetParams(Transform tf, Vector3 pos, bool isStatic) {
        StopSearching();
        SetAttackType(0);
        if (tf != null) {
            targetPos = tf;
            targetCoordinates = tf.position;
            SetTarget(tf);
        } else {
            targetPos = null;
            targetCoordinates = pos;
            AI.SetTarget(pos);
        }
        AI.AITypeTarget = isStatic ? ImprovedAICharacterControl.TypeAITarget.Static : ImprovedAICharacterControl.TypeAITarget.Dynamic;
        StartRunToTarget();
    }

	/// <summary>
	/// Stopping by name works because the Attack state starts the coroutine by its string name.
	/// </summary>
	private void StopShooting() {
        gunAttack = false;
        StopCoroutine("ShootingFromPistol");
        SetAttackType(0);
    }
    
    /// <summary>
    /// Fires while behaviorType stays Attack. Each round takes 1.6 to 2.6 seconds plus any reload
    /// pause: it refreshes the saved target point, casts a ray along the cop's facing up to
    /// visibilityRadius and applies the hit. An untagged or AI hit stops firing, runs at the target
    /// and sets actionTimer to 2 to 3, which lasts two or three DetectEnemy ticks.
    /// </summary>
    private IEnumerator ShootingFromPistol() {
		moveType = MovementType.Idle;
		gunAttack = true;		
		
        SetAttackType(2);
		
        Gun.Init(1000);
        Gun.ActivePW();
        AI.LookAtTarget();

        while (behaviorType == PolicemanState.Attack) {
			yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));
            if (targetPos != null)
                targetCoordinates = targetPos.position;

            yield return new WaitForSeconds(0.1f);

			if (!m_Animator.GetBool(AnimatorHashes.b_MachineGunMode)) {
				SetAttackType(2);   
			}
            if (Gun.Shot && Physics.Raycast(Gun.transform.position, selfTrans.forward, out hit, visibilityRadius)) {
                if (hit.collider.CompareTag("TrafficCar")) {
                    // Odd values are half of the hundred, so at the default 10 a car takes 5
                    // damage on about every other hit.
                    if (UnityEngine.Random.Range(0, 100) % 2 != 0)
                        hit.collider.GetComponentInChildren<CrLScrN>().SetDamage(distanceGunAttackDamage / 2);
				} else if (hit.collider.CompareTag("Player")) {
					// Even values give the player a 50 in 100 chance. A Player-tagged collider
					// without HealScr is treated as the player's car.
					if (UnityEngine.Random.Range(0, 100) % 2 == 0) {
						HealScr human = hit.collider.GetComponent<HealScr>();
						if (human != null) {
							human.TakeDamage(distanceGunAttackDamage, false, gameObject);
						} else {
							CrLScrN car = hit.collider.GetComponent<CrLScrN>();
							if (car != null)
								car.SetDamage(distanceGunAttackDamage);
						}
					}
                } else if (hit.collider.CompareTag("Untagged") || hit.collider.CompareTag("AI")) {
                    actionTimer = UnityEngine.Random.Range(2f, 3f);

                    StopShooting();
                    StartRunToTarget();
                }
				
				BullHitCtrlPool.I.Hit(hit);
            }

			ShootCtrlSctN.Instance.CheckPedestriansAfterShooting(selfTrans, 1f);
            yield return new WaitForSeconds(0.5f);
            // An empty magazine reloads with a 3 second pause, and an empty reserve is set to 100
            // first.
            if (Gun.CurCountAmmoInCage == 0) {
                if (Gun.CountAmmo == 0)
                    Gun.ChangeCountAmmo = 100;
                Gun.GunReloadAmmo();
                yield return new WaitForSeconds(3f);
            }
        }

        yield return new WaitForFixedUpdate();

        StopShooting();
    }

    /// <summary>
    /// A negative type leaves attackType unchanged, which callers using the default -1 rely on.
    /// </summary>
    public void SetAnimatorState(bool onGround, float forwardSpeed, int type = -1) {
        if (type >= 0)
			SetAttackType(type);

		if (m_Animator != null)
			m_Animator.SetFloat(AnimatorHashes.f_Forward, forwardSpeed);
    }

    /// <summary>
    /// Type 1 turns on damager fighting and type 2 shows the gun. FightOn(false) is sent only on a
    /// switch from 1 straight to 2, and the gun object is visible only for type 2.
    /// </summary>
    public void SetAttackType(int type) {
        bool isFight = type == 1;

        if (isFight)
            damager.FightOn(true);
        else if (attackType == 1 && type == 2)
            damager.FightOn(false);

        attackType = type;

        if (Gun)
            Gun.gameObject.SetActive(type == 2 ? true : false);

        if (m_Animator != null && gameObject.activeSelf)
			AI.Character.MoveControl.Attake(attackType);
    }
    
    /// <summary>
    /// Turns the AI and its agent back on, which MoveSpeed and the patrol or pursuit calls in
    /// SetParametersForCop need.
    /// </summary>
    public void CheckAI() {
        if (AI != null) {
            if (!AI.enabled)
                AI.enabled = true;
            if (!AI.Agent.enabled)
                AI.Agent.enabled = true;
        }
    }
    
    /// <summary>
    /// Spawn-time setup. It fills both squared ranges, restores health and re-enables the collider
    /// that StopChecking turned off. It then starts a pursuit of the player or a patrol, or leaves
    /// the cop Idle when both flags are false, and it always returns true.
    /// </summary>
    public bool SetParametersForCop(int copHealth, float copRunSpeed, float copWalkSpeed,
		                                float copVisibilityRadius, int copDistanceDamage,
		                                bool patrol = true, bool pursuit = false) {
            CheckAI();

            myHealther.Health = copHealth;
            myHealther.HP = copHealth;

            runSpeed = copRunSpeed;
            walkSpeed = copWalkSpeed;
            visibilityRadius = copVisibilityRadius;
            distanceGunAttackDamage = copDistanceDamage;

            sqrDistance = distance * distance;
            sqrVisibilityRadius = visibilityRadius * visibilityRadius;

            createForPursuit = pursuit;
            HaveGun = true;

            damager.enabled = true;
            mainCollider.enabled = true;

            behaviorType = PolicemanState.Idle;
            
            if (pursuit) {
                SetTargetParams(playerTransform, Vector3.zero, false);
            } else if (patrol) {
                PatrolFurther();
            }

            return true;
    }
}
