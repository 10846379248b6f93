/*
 * Drives one bandit through a state machine that ticks once a second, with gun and melee combat,
 * band-wide alerts and idle talking. OnEnable starts DetectEnemy on a one-second InvokeRepeating
 * and OnDisable cancels it, so a bandit the controller hides stops thinking. Each tick runs
 * CheckState for talking, may pick the player as target, then lets MobState act on behaviorType.
 * Gun fire runs in the Shooting coroutine, which the gunAttack flag limits to one at a time.
 * Members of a band reach each other through their Friends lists, and on death ViewBlood
 * unregisters the bandit from the controller and from every friend before the object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BandCtrlScrN : WlkrMainCtrl {

    [HideInInspector] public                       bool                  HaveGun;
    private                                        bool                  startHaveGun;
    
    private                                      Rigidbody              m_Rigidbody;
    private                                      Animator               m_Animator;
    
    public                                       PropertiesWeapon       Gun;
    private                                      Transform              gunTransform;

    public                                       BanditState            behaviorType;
    private                                      bool                   fightMode;
    
    private                                      CharAbout              character;
    private                                      Transform              targetPos;
    
    private                                      Rigidbody              target;
    private                                      Transform              selfTrans;
    
    private                                      HealScr                targetHealther;
    private                                      HealScr                myHealther;
    
    private                                      Vector3                toTarget;
    private                                      GameObject             player;
    private                                      Collider               mainCollider;
    private                                      DmgScr                 damager;
    
    private                                      float                  sqrDistance;
    private                                      RaycastHit             hit;
    private                                      bool                   isDead;
    private                                      Vector3                pos;
    private                                      Vector3                startPosition;
    private                                      Quaternion             startRotation;
    private                                      Transform              playerTransform;
    private                                      Vector3                tempPosition;
    /// <summary>
    /// Melee reach of 1.05 units; its square, sqrDistance, is the threshold for both arriving home
    /// and striking.
    /// </summary>
    private                                      float                  distance = 1.05f;
    public                                       float                  shotTimer = 2f;
    
    /// <summary>
    /// соотношение урона, при котором начинается паника.
    /// 11 - никогда, 1 - при любом ударе
    /// </summary>
    [HideInInspector] public                           int  aggression;
    
    /// <summary>
    /// True while a Shooting coroutine owns the gun. It blocks a second coroutine and stops
    /// SetAttackType(2) from switching the damager while firing.
    /// </summary>
    private                                      bool                   gunAttack;
    private                                      Coroutine              shooting;
    /// <summary>
    /// Holds the base damage once CheckGunAvailable arms the bandit; damage falls back to it when
    /// all ammo is spent.
    /// </summary>
    private                                      int                    meleeAttackDamage = 1;
    [HideInInspector] public                     bool                   isWalker;
    private                                      int                    damage = 1;
    /// <summary>
    /// Square of visibilityRadius, recomputed in Awake and in SetParametersForBandit; every range
    /// test compares squared lengths against it.
    /// </summary>
    private                                      float                  sqrVisibilityRadius;
    private                                      float                  runSpeed = .5f;
    private                                      float                  walkSpeed = .3f;
    /// <summary>
    /// Changing this after SetParametersForBandit does not update sqrVisibilityRadius.
    /// </summary>
    [HideInInspector] public                     float                  visibilityRadius = 20f;
    [HideInInspector] public                     BandContrl             Controller;
    private                                      HealScr                hpControl;
    private                                      MovementType           moveType;
    
    [HideInInspector] public                     List<BandCtrlScrN>     Friends;

    [HideInInspector] public                     bool                   attacked;

    /// <summary>
    /// Runaway countdown, measured in one-second DetectEnemy ticks; RunAway sets it to 10 to 20.
    /// </summary>
    private                                      float                  timer = .5f;
    [HideInInspector] public                     bool                   isTalking;
    [HideInInspector]public                      bool                   isGhetto;
    /// <summary>
    /// Talking countdown; CheckState lowers it by one per tick.
    /// </summary>
    private                                      float                  timerTalking;
    /// <summary>
    /// -1 means the bandit has no start point, as with walkers.
    /// </summary>
    [HideInInspector] public                     int                    bandPoint = -1;
    
    [HideInInspector] public                     Vector3                Center;

    public                                       GameObject             BanditAgressiveIcon;
    
    public bool FightMode {
        get { return fightMode; }
        set { fightMode = value; }
    }

    public float MoveSpeed {
        get { return AI.Agent.speed; }

        set {
            // Values outside 0..runSpeed are ignored and the agent speed stays as it was, so
            // runSpeed must be set before a higher speed is asked for.
            if (value >= 0 && value <= runSpeed) {
                AI.Agent.speed = value;
            }
        }
    }

    protected override void Awake() {
    
        hpControl         = GetComponent<HealScr>();
        // Set before base.Awake runs; Start clears it again for walkers.
        IgnoreWalking     = true;
        base.Awake();
        
        m_Animator             = GetComponent<Animator>();
        character       = GetComponent<CharAbout>();
        m_Rigidbody        = GetComponent<Rigidbody>();
        // Gun is read here, so the prefab must have it assigned.
        gunTransform       = Gun.transform;
       
        selfTrans          = transform;
        myHealther         = GetComponent<HealScr>();
        damager            = GetComponent<DmgScr>();

        sqrDistance        = distance * distance;
        sqrVisibilityRadius = visibilityRadius * visibilityRadius;
        
        // Both death handlers are added once here; ViewBlood and StopChecking remove them again.
        myHealther.OnDeath += ViewBlood;
        myHealther.OnDeath += ShootCtrlSctN.Instance.CheckPedestriansAfterDeath;
        
        // Home point, captured once with y fixed at -1; GoHome and WalkingToHome use it.
        startPosition      = new Vector3(selfTrans.position.x, -1f, selfTrans.position.z);
        startRotation      = selfTrans.rotation;
        
        if (CrshPlayer.Instance != null) {
            CrshPlayer.Instance.AddMeshToList(GetComponentInChildren<SkinnedMeshRenderer>());
        }
    }

    protected void Start() {
        playerTransform = PlScrN.Info.TF;
        // Walkers start in Run, which makes DetectEnemy skip the target search; Shooting sets
        // moveType back to Idle.
        moveType = isWalker ? MovementType.Run : MovementType.Idle;

        if (isWalker) {
            Gun.gameObject.SetActive(true);
            behaviorType = BanditState.Walking;
            IgnoreWalking = false;
            MoveSpeed = walkSpeed;
        }
    }

    protected override void OnEnable() {
        base.OnEnable();

        m_Rigidbody.isKinematic = false;
        // The one-second tick. OnDisable cancels it, so hidden bandits stop updating.
        InvokeRepeating("DetectEnemy", 0, 1f);
        myHealther.Set_Health_Armor();
        m_Animator.enabled = true;
        // Hides the gun and ends any shooting left over from before the object was disabled.
        StopShooting();
        BanditAgressiveIcon.SetActive(isGhetto);

        if (isWalker) {
            // A walker resumes its route only when Info.lane is set.
            if (Info.lane != null) {
                MoveSpeed = walkSpeed;
                SetAnimatorState(onGround:true, forwardSpeed:walkSpeed,type:-1);

                // GoNext runs only after the end-of-frame wait, not in the same call.
                StartCoroutine(GoFurtherKostil());
            }
        }

        // Paired with the unsubscribe in OnDisable, so repeated enable cycles keep one handler.
        character.MoveControl.WasFallBack += FallBack;
        
    }

    private IEnumerator GoFurtherKostil() {
        
        yield return new WaitForEndOfFrame();
        
        GoNext();
    }

    protected override void OnDisable() {
        base.OnDisable();
        
        character.MoveControl.WasFallBack -= FallBack;
        
        MoveSpeed = 0f;
        CancelInvoke("DetectEnemy");
        if (gunAttack) {
            StopShooting();
        }
    }

    private void ViewBlood(GameObject sender) {
        behaviorType = BanditState.FallBack;
        
        // Death handler. It stops the tick and unregisters from the controller and from every
        // friend's list before shutting down, so later visibility passes and friends' alerts skip
        // this bandit.
        CancelInvoke("DetectEnemy");
       
        Controller.DeleteBandit(this);
        SendToBand();
        
        CheckHealthState();
        StopShooting();

        myHealther.OnDeath -= ViewBlood;
        
        StopChecking();
    }
    
    public void StopChecking() {
        myHealther.OnDeath -= ShootCtrlSctN.Instance.CheckPedestriansAfterDeath;
        // The object is destroyed after 3 seconds. The component is disabled at once, which also
        // runs OnDisable.
        Destroy(gameObject, 3);
        enabled = false;
    }

    private void CheckHealthState() {
        // isDead makes the body run only once.
        if (!isDead) {
            isDead = true;
            BanditAgressiveIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Ставим цель для Прогрммы.
    /// Цель может указываться для стрельбы через оружие и т.д.
    /// </summary>
    /// <param name="t"></param>
    private void SetTarget(Transform t) {
        targetPos      = t;
        // t must be non-null. The target's health is looked up on it or its children for the
        // Attack checks.
        targetHealther = t.GetComponentInChildren<HealScr>();
        AI.SetTarget(targetPos);
        AI.AITypeTarget = ImprovedAICharacterControl.TypeAITarget.Dynamic;
        AI.LookAtTarget();
    }

    private void FallBack() {
        StopShooting();
        behaviorType = BanditState.FallBack;
        // MobState has no branch for the FallBack state, so the bandit does nothing for 8 seconds
        // until StandUp returns it to Idle.
        Invoke("StandUp", 8f);
    }
    
    private void StandUp() {
        behaviorType = BanditState.Idle;
    }

    private void DetectEnemy() {
        // CheckState runs first on each tick to advance the talking timer.
        CheckState();
        if (moveType != MovementType.Run) {
            
            if (FightMode) {
                // A fighting bandit that lost its target looks for the player again. If the player
                // is within visibility range and alive, it attacks; otherwise it drops out of
                // fight mode.
                if (targetPos == null) {
                    //если не находим цель
                    bool playerDetecting = (selfTrans.position - playerTransform.position).sqrMagnitude <=
                                           sqrVisibilityRadius;

                    if (playerDetecting && playerTransform.GetComponentInChildren<HealScr>().isLived) {
                        SetTarget(playerTransform);
                        behaviorType = BanditState.Attack;
                    }
                    else {
                        behaviorType = BanditState.Idle;
                        FightMode= false;
                    }
                }
            }
            else if (isGhetto && playerTransform!=null) {
                var playerDetecting = (selfTrans.position - playerTransform.position).sqrMagnitude <=
                                      sqrVisibilityRadius;

                if (playerDetecting) {
                    //chase player
                    FightMode = true;
                    StopTalking();
                    AttackBand(playerTransform,true);
                }
            }
        }

        // MobState runs on every tick, whatever the branch above did.
        MobState();
    }

    private void MobState() {
        switch (behaviorType) {
            case BanditState.Walking:
                // Caps a walker at walk speed after a run has left it faster.
                if (MoveSpeed > walkSpeed) {
                    MoveSpeed = walkSpeed;
                }
                break;
            case BanditState.Idle:
                // An idle walker goes straight back to its route.
                if (isWalker) {
                    MoveSpeed = walkSpeed;
                    behaviorType = BanditState.Walking;
                    GoNext();
                }
                else {
                // A band member with a target starts moving toward it; without one it stays idle.
                if (targetPos != null) {
                    behaviorType = BanditState.Moving;
                }}
                break;
            case BanditState.Moving:
                if (targetPos != null) {
                    toTarget = targetPos.position - selfTrans.position;
                    // Example with visibilityRadius 16 (squared 256). At 16 units or more the
                    // bandit gives up and walks home. An armed bandit runs until it is within
                    // about 11.3 units (half the squared radius), then stops to shoot. An unarmed
                    // one runs until it is within the 1.05-unit reach.
                    if (toTarget.sqrMagnitude >= sqrVisibilityRadius) {
                        WalkingToHome();
                    }
                    else if (HaveGun) {
                        if (toTarget.sqrMagnitude >= sqrVisibilityRadius * 0.5f) {
                            Running();
                        }
                        else{
                            StopMovingAndAttack();
                            SetAttackType(2);
                        }
                    }
                    else if (toTarget.sqrMagnitude >= sqrDistance) {
                        Running();
                    }
                    else {
                        StopMovingAndAttack();
                    }
                }
                break;
            case BanditState.Attack:
                // A missing or dead target ends the fight: walkers resume their route and band
                // members head home.
                if (targetHealther == null || !targetHealther.isLived) {
                    FightMode = false;
                    StopAttack();
                    if (isWalker) {
                        GoNext();
                    }else {
                        GoHome();
                    }
                    return;
                }

                // Integer division: with Health 50 and aggression 5, the bandit flees at 10 HP or
                // less.
                if (myHealther.HP <= myHealther.Health / aggression &&
                    behaviorType != BanditState.Runaway) {
                    RunAway();
                    StopTalking();
                    SetAttackType(0);
                }
                else if (targetPos != null) {
                    toTarget = targetPos.position - selfTrans.position;
                    
                    if (HaveGun) {
                        // An armed bandit keeps its distance. Beyond about 0.89 of the radius (0.8
                        // of its square) it chases, and within about 0.22 of it (0.05 of the
                        // square) it backs off. In between it shoots; with radius 16 that band
                        // lies between 3.6 and 14.3 units.
                        if (toTarget.sqrMagnitude >= sqrVisibilityRadius * 0.8f) {
                            behaviorType = BanditState.Moving;
                            StopShooting();
                        }
                        else if (toTarget.sqrMagnitude <= sqrVisibilityRadius * 0.05f) {
                            behaviorType = BanditState.MovingAway;
                            
                            StopShooting();
                            
                            RunningFromPlayer(UnityEngine.Random.Range(7f, 10f));
                        }
                        else {
                            SetAttackType(2);
                            // gunAttack keeps a single Shooting coroutine running.
                            if (!gunAttack) {
                                shooting = StartCoroutine(Shooting());
                            }
                        }
                    }
                    else {
                        // A melee bandit chases once the player is past 1.1 times the squared
                        // reach (about 1.10 units), or whenever the player is in a car.
                        if (toTarget.sqrMagnitude >= sqrDistance * 1.1f ||
                            CopContrlN.Instance.userInCar) {
                            behaviorType = BanditState.Moving;
                            Running();
                        }
                        else {
                            behaviorType = BanditState.Attack;
                            SetAttackType(1);
                        }
                    }
                }
                break;
            case BanditState.WalkingHome:
                    GoHome();
                break;
            case BanditState.Runaway:
                // Counts down by 1 per tick, so a timer of 10 to 20 from RunAway lasts about that
                // many seconds.
                timer -= 1;
                if (timer <= 0) {
                    behaviorType = BanditState.Idle;
                }
                break;
            case BanditState.MovingAway:
                // Re-evaluated on each tick; RunningFromPlayer returns the bandit to Attack once
                // it is outside close range.
                RunningFromPlayer(UnityEngine.Random.Range(7f, 10f));
                break;
        }
    }

    private void StopMovingAndAttack() {
        MoveSpeed = 0;
        StopAI();
        StopTalking();
        behaviorType = BanditState.Attack;
    }
    

    private void ClearTarget() {
        attacked       = false;
        targetHealther = null;
        targetPos      = null;
        StopAI();
    }

    private void StopAI() {
        // Stops the agent only when the AI component and its agent are both enabled.
        if (AI.enabled
            && AI.Agent != null
            && AI.Agent.enabled) {
            AI.Stop();
        }
    }

    private void GoHome() {
        selfTrans.LookAt(startPosition);
        // Arriving within the 1.05-unit reach returns the bandit to Idle, clears the target and
        // restores the rotation it had at Awake.
        if ((selfTrans.position - startPosition).sqrMagnitude < sqrDistance) {
            behaviorType = BanditState.Idle;
            ClearTarget();
            selfTrans.rotation = startRotation;
        }
    }

    private void Running() {
        StopTalking();
        SetAttackType(0);
        MoveSpeed = runSpeed;
        // Needs targetPos set. Setting the target again keeps the agent following the moving
        // player at run speed.
        SetTarget(targetPos);
        AI.Move();
    }

    private void RunningFromPlayer(float runningDistance = 3f) {
     
        float sqrDist = (playerTransform.position - selfTrans.position).sqrMagnitude;

        if (sqrDist <= sqrVisibilityRadius * 0.05f) {
        
            // The flee point lies runningDistance along world +z from the player, with a sideways
            // jitter of up to runningDistance in x. The Static target type makes the agent head
            // for that fixed spot.
            tempPosition = playerTransform.position + (new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, 1)*runningDistance);

            SetAttackType(0);
            MoveSpeed = runSpeed;

            AI.SetTarget(tempPosition);
         AI.AITypeTarget = ImprovedAICharacterControl.TypeAITarget.Static;
            AI.LookAtTarget();

            AI.Move();
        }
        else
        {
            // Outside close range, the bandit targets the player again as a moving target and
            // returns to Attack.
            AI.SetTarget(targetPos);
            AI.AITypeTarget = ImprovedAICharacterControl.TypeAITarget.Dynamic;
            AI.LookAtTarget();
            
            behaviorType = BanditState.Attack;
        }
    }

    private void StopShooting() {
        gunAttack     = false;
        // gunAttack is cleared here as well as at the end of the coroutine, so a new Shooting can
        // start at once.
        if (shooting != null) {
            StopCoroutine(shooting);
        }

        Gun.gameObject.SetActive(false);
               
    }

    private IEnumerator Shooting() {
        //НАчальные инициализации
        moveType = MovementType.Idle;
        gunAttack = true;
        Gun.gameObject.SetActive(true);
        // Ammo is refilled only when it is fully empty, to between 5 and 19 rounds.
        if (Gun.CountAmmo == 0) {
            Gun.Init(UnityEngine.Random.Range(5, 20));
        }

        Gun.ActivePW();
        SetTarget(targetPos);
       
        MoveSpeed = 0f;
        AI.LookAtTarget(targetPos);

        //Главный процесс стрельбы
        while (behaviorType == BanditState.Attack) {
            // Sets the fire pace: 1.1 to 2.1 seconds between shots.
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));
            yield return new WaitForSeconds(.1f);

            // The ray runs along the gun's negative forward axis, up to visibilityRadius; a miss
            // does nothing.
            if (Physics.Raycast(gunTransform.position, -1 * gunTransform.forward,
                out hit,
                visibilityRadius)) {
              
            ShootCtrlSctN.Instance.CheckPedestriansAfterShooting(selfTrans, 5);
                // Even when the gun fires, damage lands only on a 50 percent roll and only on
                // colliders tagged Player or AI. A HealScr on the collider takes the damage;
                // without one, a car component does.
                if (Gun.Shot && UnityEngine.Random.Range(0, 100) % 2 == 0) {
                    if (hit.collider.CompareTag("Player") || hit.collider.CompareTag("AI")) {
                        HealScr human = hit.collider.GetComponent<HealScr>();
                        if (human != null) {
                     
                            human.TakeDamage(damage, false, gameObject);
                           
                        }else {
                            CrLScrN car = hit.collider.GetComponent<CrLScrN>();
                            if (car != null) {
                             
                                car.SetDamage(damage);
                             
                            }
                        }
                    }
                }
                // The impact effect plays for every hit, whether it did damage or not.
                BullHitCtrlPool.I.Hit(hit);
            }

            // On an empty clip with no reserve, the bandit switches to melee damage and drops
            // HaveGun, fleeing if it is already below its health threshold. With reserve ammo it
            // reloads and pauses 3 seconds.
            if (Gun.CurCountAmmoInCage == 0) {
                if (Gun.CountAmmo == 0) {
                    damage = meleeAttackDamage;
                 
                    HaveGun = false;
                    if (myHealther.HP < myHealther.Health / aggression) {
                        RunAway();
                    }
                }
                else {
                    Gun.GunReloadAmmo();
                    yield return new WaitForSeconds(3f);
                }
            }

            yield return new WaitForSeconds(.5f);
            AI.LookAtTarget();
        }

        // After leaving Attack, gunAttack is cleared 0.1 seconds later.
        yield return new WaitForSeconds(.1f);
        
        gunAttack = false;
    }

    public void StopAttack() {
        SetAttackType(0);
        StopAI();
        ClearTarget();
        FightMode = false;
    }

    public void WalkingToHome() {
        behaviorType = BanditState.WalkingHome;
        FightMode    = false;
        ClearTarget();
        MoveSpeed = walkSpeed;
        AI.SetTarget(startPosition);
        AI.LookAtTarget();
    }

    /// <summary>
    /// Hides the base version; a negative type leaves the attack type unchanged.
    /// </summary>
    public new void SetAnimatorState(bool onGround, float forwardSpeed, int type = -1) {
        if (type >= 0) {
            SetAttackType(type);
        }

        m_Animator.SetBool(AnimatorHashes.b_OnGround, onGround);
        m_Animator.SetFloat(AnimatorHashes.f_Forward, forwardSpeed);
    }

    public void SetAttackType(int type) {
        // Type 1 calls FightOn(true). Type 2 calls FightOn(false), except while a Shooting
        // coroutine runs. Type 0 leaves the damager alone. The gun model is shown only for type 2.
        if (type == 1) {
            damager.FightOn(true);
        }else
            if (!gunAttack && type == 2) {
                damager.FightOn(false);
            }

        if (Gun != null) {
            Gun.gameObject.SetActive(type == 2);
        }
        AI.Character.MoveControl.Attake(type);
    }

    public bool SetParametersForBandit(int banditHealth, float banditRunSpeed, 
        float banditWalkSpeed, float banditVisibilityRadius, int banditDamage,
         int banditAggressive = 0, int chanceHaveGun = 50) {
        
        // Fetched here if Awake has not cached the component yet.
        if (myHealther == null) {
            myHealther = GetComponent<HealScr>();
        }
        
        // Health and HP are set together, so the bandit starts at full health.
        myHealther.Health      = banditHealth;
        myHealther.HP          = banditHealth;
        runSpeed               = banditRunSpeed;
      
        walkSpeed              = banditWalkSpeed;
        visibilityRadius       = banditVisibilityRadius;
        damage                 = banditDamage;
        aggression             = banditAggressive;
        // The squares are recomputed because visibilityRadius has just changed.
        sqrDistance        = distance * distance;
        sqrVisibilityRadius = visibilityRadius * visibilityRadius;
        return CheckGunAvailable(chanceHaveGun);
    }

    /// <summary>
    /// Это метод для подтверждения наличия или приобретения оружия у банда
    /// </summary>
    /// <param name="GunChance"></param>
    private bool CheckGunAvailable(int GunChance) {
        // Range(0,1000) % 100 gives each value 0..99 exactly ten times, so GunChance works as a
        // percentage: 100 always arms the bandit and 0 never does.
        int rand = UnityEngine.Random.Range(0, 1000) % 100;
        if (rand < GunChance) {
          
            startHaveGun = HaveGun = true;
            meleeAttackDamage = damage;
            // Armed damage is 5 plus five times the base, so a base of 1 gives 10 and a base of 2
            // gives 15; the base is kept in meleeAttackDamage.
            damage = 5 + damage * 5;
            return true;
        }

        return false;
    }

    public void StopTalking() {
        isTalking = false;
        m_Animator.SetFloat("Talking", 0.0f);
    }

    public void StartTalking() {
        // Talking blend values are 0.5, 0.75 or 1.0; StopTalking sets 0.
        m_Animator.SetFloat("Talking", .5f + UnityEngine.Random.Range(0,3)*.25f);
    }

    public void RetreatAfterShooting() {
        RunAway();
    }

    private void RunAway() {
        // Number of one-second ticks before the Runaway state returns to Idle.
        timer        = UnityEngine.Random.Range(10f, 20f);
        behaviorType = BanditState.Runaway;
        fightMode    = false;

        SetAttackType(0);
        IgnoreWalking = false;
        
        Retreat(playerTransform.position);
    }

    private void CheckState() {
        //Here work catch for talking
        if (behaviorType != BanditState.Runaway) {
            if (isTalking) {
                if (attacked) {
                    StopTalking();
                }
                else {
                    // Each tick takes one second off. When it runs out, a random friend takes over
                    // the conversation with a 15 to 21 second timer, and that friend's idle
                    // friends turn toward the index passed along.
                    timerTalking -= 1;
                    if (timerTalking <= 0) {
                        isTalking = false;
                        StopTalking();
                        if (Friends.Count > 0) {
                            int someBandit = UnityEngine.Random.Range(0, 100) % Friends.Count;
                            if (someBandit < Friends.Count && Friends[someBandit] != null) {
                                Friends[someBandit].SetTimer(UnityEngine.Random.Range(15f, 21f));
                                Friends[someBandit].StartTalking();
                                Friends[someBandit].TalkingWithBand(someBandit);
                            }
                        }
                    }
                }
            }
        }
    }

    public void AttackBand(Transform targetTransform, bool meleeAttack = true) {
        // A fleeing bandit ignores the alert entirely.
        if (behaviorType != BanditState.Runaway) {
            StopTalking();
            // A ranged attack (meleeAttack false) makes an unarmed bandit with aggression under 8
            // flee; every other bandit locks onto the target.
            if (!meleeAttack && !HaveGun && aggression < 8) {
                attacked  = false;
                FightMode = false;
                RetreatAfterShooting();
            }
            else {
                SetTarget(targetTransform);            
                behaviorType = BanditState.Attack;
                FightMode  = true;
                attacked   = true;
            }
         
            // How the alert spreads. On a ranged attack, unarmed friends with low aggression flee
            // too. Friends not yet attacked who are within sqrt(5) times the radius (about 35.8
            // units for radius 16) join after a random delay, and farther ones flee. Friends
            // already attacked are skipped, which stops the alert bouncing back when a joining
            // friend calls AttackBand itself.
            int length = Friends.Count;
            if (length > 0) {
                for (int i = 0; i < length; i++) {
                    BandCtrlScrN friend = Friends[i];
                    if (friend != null) {
                        friend.StopTalking();
                        if (!meleeAttack && !friend.HaveGun
                                         && friend.aggression < 8) {
                            friend.attacked = false;
                            friend.RetreatAfterShooting();
                        }
                        else if (!friend.attacked
                                 && (friend.transform.position - selfTrans.position)
                                    .sqrMagnitude <
                                    visibilityRadius * visibilityRadius * 5
                                ) {
                            friend.SendMessageForBand(meleeAttack ? 1.85f : 1.25f);
                        }
                        else if (!friend.attacked) {
                            friend.attacked = false;
                            friend.RetreatAfterShooting();
                        }
                    }
                    else {
                        // A destroyed friend is dropped; the index steps back and length is
                        // refreshed, so the next entry is not skipped.
                        Friends.RemoveAt(i);
                        --i;
                        length = Friends.Count;
                    }
                }
            }
        }
    }

    public void SendMessageForBand(float maxTime = 1.85f) {
        // Waits a random delay from 0.35 seconds up to maxTime before joining.
        StartCoroutine(StartAttack(UnityEngine.Random.Range(0.35f, maxTime)));
    }

    public void StopMessageForBand() {
        StopCoroutine("StartAttack");
    }

    private IEnumerator StartAttack(float t) {
        //Для банд
        if (behaviorType != BanditState.Runaway) {
            // Marking attacked at once stops other alerts from scheduling this bandit a second
            // time during the delay.
            attacked = true;
        }

        yield return new WaitForSeconds(t);
        StopTalking();
        if (attacked) {
            // attacked was set above unless the bandit is fleeing, and is cleared if it gave up
            // during the delay; the band's only enemy is the player.
            AttackBand(playerTransform);
        }
    }

    public void SetTimer(float t) {
        // Only sets the countdown; StartTalking plays the animation separately.
        isTalking    = true;
        timerTalking = t;
    }

    /// <summary>
    /// Стартуем собеседование.
    /// </summary>
    /// <param name="nxt"></param>
    public void TalkingWithBand(int nxt = -1) {
        int length = Friends.Count;
        // -1 means there is no one to face. Otherwise each friend that is active and not talking
        // turns toward entry nxt of its own Friends list.
        if (nxt != -1 && length > 0) {
            for (int i = 0; i < length; i++) {
                BandCtrlScrN friend = Friends[i];
                if (friend != null && !friend.isTalking && friend.gameObject.activeSelf) {
                    friend.StartRotateToFriend(nxt);
                }
            }
        }
    }

    public void StartRotateToFriend(int nxt) {
        // Bounds and null check on this bandit's own list before turning.
        if (Friends.Count > nxt && Friends[nxt] != null) {
            AI.LookAtTarget(Friends[nxt].gameObject.transform);
        }
    }

    public void SendToBand() {
        // Called on death, so that no friend keeps this bandit in its list.
        int length = Friends.Count;
        if (length > 0) {
            for (int i = 0; i < length; i++) {
                BandCtrlScrN friend = Friends[i];
                if (friend != null) {
                    friend.DeleteBanditFromBand(this);
                }
            }
        }
    }

    public void DeleteBanditFromBand(BandCtrlScrN bnd) {
        if (bnd != null) {
            // A null bandit, or one not in the list, is ignored; otherwise its first entry is
            // removed.
            int indx = Friends.IndexOf(bnd);
            if (indx != -1) {
                Friends.RemoveAt(indx);
            }
        }
    }
}
