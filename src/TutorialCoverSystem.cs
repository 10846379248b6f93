/*
 * Runs a scripted tutorial firefight. When the player enters this object's trigger, the player is
 * switched to AI movement toward the first cover point, and the next fixed step sets up combat.
 * After that, each fixed step drives the player's cover, aim, shooting and reloading from
 * touch-pad swipes and the fire button. Flags open the tutorial stages in order: tapping the
 * line's second enemy completes targeting, the first kill completes shooting, and the first
 * forward swipe completes moving. Every enemy death rechecks the current line, which either starts
 * the next line or, after the last one, runs a coroutine that restores free camera and user
 * control and disables this component.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CinematicEffects;
public class TutorialCoverSystem : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the current component so other scripts can reach the cover system.
    /// </summary>
    public static TutorialCoverSystem I;
    /// <summary>
    /// One combat line: the cover points the player moves between with swipes, and the enemies that
    /// must all die before the next line starts.
    /// </summary>
    [System.Serializable]
    public struct CoverLine
    {
        /// <summary>
        /// Ordered by currentCoverIndex: swipe value 2 moves to the next index and swipe value 1
        /// moves to the previous one.
        /// </summary>
        public CoverPoint[] linePoints;
        /// <summary>
        /// Index 1 is the only enemy the first tap can target, and index 0 is highlighted after the
        /// first forward move.
        /// </summary>
        public TutorialEnemyDude[] lineEnemies;
        public float cameraPos;
        bool isComplete;

    }
    public CoverLine[] combatLines;
    Vector3 combatCamInitialPos;
    Vector2 currentPointerPos;
    [HideInInspector]
    public CoverPoint currentCoverPoint;
    int currentCoverIndex = 0;
    int currentLineIndex = 0;
    Quaternion combatCamInitialRot;
    Vector3 lookTarget;
    GameObject selectedEnemy;
    public GameObject joystick;
    public GameObject lookTpad;
    public Camera TPCam;
    public CoverControlTouchPad tpad;
    public FreeLookCam cameraRig;
    CoverCombatMainCharController playerControl;
    public TargeterController targeter;
    public GameObject player;
    public TutHandlerScr handler;
    /// <summary>
    /// Counts down by TmngrScr.TimeFixedDeltaTime each fixed step while in combat and above zero.
    /// </summary>
    float gunTimer = 0;
    /// <summary>
    /// EncounterSetup runs once the trigger sets combatStarted and inCombat is still false, and
    /// EncounterEnd clears both. Setting this in EncounterEnd stops PlayerPosition for the
    /// two-second wait before the encounter finishes.
    /// </summary>
    bool waitForZed = false;
    public bool OnTestKostili;
    bool inCombat = false;
    bool combatStarted = false;
    bool outOfCover = false;
    bool targetTutorial = false;
    bool moveTutorial = false;
    bool shootTutorial = false;
    /// <summary>
    /// Stays true while the AI walks the player to a cover point. ReachedPoint clears it, and
    /// PlayerPosition does nothing until then.
    /// </summary>
    bool running = true;
    [Header("New shoot button")]
    bool isLeftMove = false;
    public GameObject MoveToLeftShelvingTutor;
    public GameObject ShootButton;
    ImprovedAICharacterControl playerCharacterControl;
    EventTrigger ShootButtonEventTrigger;
    Transform playerTransform;
    public Text ButtonFireText;
    [HideInInspector]
    public bool pressed = false;
    /// <summary>
    /// Set at press to Time.time + 1.5. For example, a press at t=10 makes Update send
    /// HoldButtonFire once on the first frame after 11.5 if the button is still held.
    /// </summary>
    float TimeToPress;
    /// <summary>
    /// Makes sure HoldButtonFire goes out once per press. Update clears it on release.
    /// </summary>
    bool isSendHold;
    public event UnityAction OnCombatStart;
    public event UnityAction OnCombatEnd;
    public event UnityAction KillOneCop;
    public event UnityAction KillTwoCop;
    public event UnityAction<bool> ClickChooseCop;
    public event UnityAction PlayerBeginShoot;
    public event UnityAction<bool,bool> ClickButtonFire;
    public event UnityAction<bool> HoldButtonFire;
    private void Awake()
    {
        I = this;
        // Caches the EventTrigger here because OnEnable, which Unity calls right after Awake, adds
        // entries to it.
        if (ShootButton)
        {
            ShootButtonEventTrigger = ShootButton.GetComponent<EventTrigger>();
        }
        playerTransform = player.transform;
        playerCharacterControl = player.GetComponent<ImprovedAICharacterControl>();
        playerControl = player.GetComponent<CoverCombatMainCharController>();
    }
    private void Start()
    {
        // The touch pad stays hidden until EncounterSetup turns it on.
        tpad.gameObject.SetActive(false);
        // Only the first line's enemies are subscribed here; OnLineComplete subscribes each next
        // line's enemies as that line begins.
        playerCharacterControl.WasReachedTarget += ReachedPoint;
        // Only the first line's enemies are subscribed here, and OnLineComplete subscribes each
        // later line.
        foreach (var enemy in combatLines[currentLineIndex].lineEnemies)
        {
            enemy.OnDeath += CheckLineCompletion;
        }
    }
    private void OnEnable()
    {
        tpad.EndTouch += OnEndTouch;
        handler.OnTargetTutComplete += EnableButton;
        OnCombatEnd += DisableButton;
        // Adds the press and release entries, then hides the button until the handler reports the
        // target step complete.
        EnableButtonTrigger();
        DisableButton();
    }
    private void OnDisable()
    {
        tpad.EndTouch -= OnEndTouch;
        handler.OnTargetTutComplete -= EnableButton;
        OnCombatEnd -= DisableButton;
        // Clears every entry of the button's EventTrigger, so re-enabling does not double the
        // press and release pair.
        DisableButtonTrigger();
    }
    private void FixedUpdate()
    {
        // The first fixed step after the trigger switches the UI to combat, and later steps tick
        // the gun timer and run the player's cover logic.
        if (combatStarted && !inCombat)
            EncounterSetup();
        else if (inCombat)
        {
            if (gunTimer > 0)
                gunTimer -= TmngrScr.TimeFixedDeltaTime;

            PlayerPosition();
        }
    }
    private void Update()
    {
        // Hold detection and its events run only while OnTestKostili is set.
        if (OnTestKostili)
        {
            if (!pressed)
                isSendHold = false;
            else if (TimeToPress < Time.time&&!isSendHold)
            {
                isSendHold = true;
                if (HoldButtonFire != null)
                {
                    HoldButtonFire.Invoke(selectedEnemy!=null);
                }
            }
        }
    }
    void OnEndTouch()
    {
        // As used in this file, 0 is handled as a tap, 2 as the swipe toward the next cover point
        // and 1 as the swipe toward the previous one.
        int ifSwipe = tpad.CheckRelativeSwipeLength(0.5f);
        if (ifSwipe == 0 && !isLeftMove)
        {
            // A tap selects the enemy under the touch, and the fire button's label shows only
            // while an enemy is selected.
            GetEnemyByRaycast(tpad.GetPrevPoint());
            bool enemySelected = (selectedEnemy != null);
            ButtonFireText.enabled = enemySelected;
            if(OnTestKostili)
                if (ClickChooseCop != null)
                {
                    ClickChooseCop.Invoke(enemySelected);
                }
        }
        else if (ifSwipe == 2 && isLeftMove)
        {
            if (MoveToLeftShelvingTutor.activeSelf)
            {
                MoveToLeftShelvingTutor.SetActive(false);
                isLeftMove = false;
                foreach (var enemy in combatLines[currentLineIndex].lineEnemies)
                {
                    if (!enemy.IsDead())
                    {
                        enemy.selfTargeter.SetImageAnimation(true);
                    }
                }
            }
        }
    }
    void EncounterSetup()
    {
        if (!inCombat)
        {
            // Swaps the joystick and look pad for the cover touch pad and points the look target
            // at the current cover point.
            tpad.gameObject.SetActive(true);
            targeter.combatCam = TPCam;
            inCombat = true;
            lookTarget = currentCoverPoint.transform.position;
            joystick.SetActive(false);
            lookTpad.SetActive(false);
            TutorialMissionController.Instance.ActiveArrow(false);//отключаем стрелку
            if (OnCombatStart != null)
                OnCombatStart.Invoke();
        }
    }
    /// <summary>
    /// Fires OnCombatEnd at once, which also hides the shoot button. After two seconds it restores
    /// camera, tags and user control, then disables this component, which unsubscribes it in
    /// OnDisable.
    /// </summary>
    IEnumerator EncounterEnd()
    {
        if (OnCombatEnd != null)
            OnCombatEnd.Invoke();
        waitForZed = true;
        yield return new WaitForSeconds(2);
        if (inCombat)
        {
            playerControl.SetNormalState();
            tpad.gameObject.SetActive(false);
            FreeLookCam.I.LookAtDirection = TransEx.V3Left;
            FreeLookCam.I.SetMode(CameraState.HANDLE);
            TPCam.enabled = true;
            TPCam.tag = "MainCamera";
            inCombat = false;
            combatStarted = false;
            joystick.SetActive(true);
            lookTpad.SetActive(true);
            playerCharacterControl.WasReachedTarget -= ReachedPoint;
            PlCtrl.I.SetUserControl();
            this.enabled = false;
        }

    }
    /// <summary>
    /// Leans out and fires at the selected enemy. On the first call after hiding, outOfCover is
    /// still false, so the player turns toward the previous look target, and later calls aim at the
    /// enemy.
    /// </summary>
    void OutCover()
    {
        if (outOfCover)
        {
            Vector3 enemyDudePos = selectedEnemy.GetComponent<TutorialEnemyDude>().targetPos.position;
            switch (currentCoverPoint.type)
            {
                case CoverType.TALL_R:
                    {
                        // The offset uses the x component of the player's right vector on both
                        // axes. For example, with right.x = 1 and the enemy at (5, y, 8), TALL_R
                        // aims at (4.6, y, 7.6) and TALL_L aims at (5.4, y, 8.4).
                        lookTarget = new Vector3(enemyDudePos.x - playerTransform.right.x * 0.4f, playerTransform.position.y, enemyDudePos.z - playerTransform.right.x * 0.4f);
                        break;
                    }
                case CoverType.TALL_L:
                    {
                        lookTarget = new Vector3(enemyDudePos.x + playerTransform.right.x * 0.4f, playerTransform.position.y, enemyDudePos.z + playerTransform.right.x * 0.4f);
                        break;
                    }
                // TALL_B keeps the previous look target.
                case CoverType.TALL_B: break;
                case CoverType.LOW:
                    {
                        lookTarget = new Vector3(enemyDudePos.x, playerTransform.position.y, enemyDudePos.z);
                            
                        break;
                    }
                default: lookTarget = new Vector3(enemyDudePos.x, playerTransform.position.y, enemyDudePos.z); break;
            }
        }
        // Turns 4 × fixedDeltaTime of the way each step, which is 8% at a 0.02 s step, twice the
        // hiding rate.
        playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.LookRotation(lookTarget - playerTransform.position), Time.fixedDeltaTime * 4);
        outOfCover = true;
        playerControl.StartShooting();
    }
    /// <summary>
    /// Swipe handling while no enemy is selected. The index bounds keep currentCoverIndex inside
    /// linePoints, so swipes past either end do nothing.
    /// </summary>
    void ShootTutor()
    {
        playerControl.StopShooting();
        if (tpad.CheckRelativeSwipeLength(0.5f) == 2 && currentCoverIndex < (combatLines[currentLineIndex].linePoints.Length-1)) {
            currentCoverIndex ++;
            running = true;
            playerControl.NoCover();
            playerCharacterControl.SetTarget(combatLines[currentLineIndex].linePoints[currentCoverIndex].gameObject.transform);
            currentCoverPoint = combatLines[currentLineIndex].linePoints[currentCoverIndex];
            lookTarget = currentCoverPoint.transform.position;
            // Only the first forward move completes the move step, highlights enemy 0 and tells
            // the handler.
            if (!moveTutorial)
            {
                moveTutorial = true;
                combatLines[currentLineIndex].lineEnemies[0].highlighted = true;
                handler.MoveTutComplete();
            }
        }
        else if (tpad.CheckRelativeSwipeLength(0.5f) == 1 && currentCoverIndex > 0)
        {
            currentCoverIndex --;
            running = true;
            playerControl.NoCover();
            playerCharacterControl.SetTarget(combatLines[currentLineIndex].linePoints[currentCoverIndex].gameObject.transform);
            currentCoverPoint = combatLines[currentLineIndex].linePoints[currentCoverIndex];
            lookTarget = currentCoverPoint.transform.position;
        }
    }
    void PlayerPosition() //"стреляющий" режим игрока, здесь задается режим LookRotation, чтоб смотреть на врага
    {
        // Acts only once the player has reached cover and the encounter is not ending. With an
        // empty clip, it starts one reload and skips aiming until ammo returns.
        if (!running && !waitForZed)
        {
            if (playerControl.gun.currentAmmo > 0)
            {
                if (targetTutorial)
                {
                    // Once targeting is done, a swipe or a press with a target leans out to shoot.
                    // Without a target, these inputs move between cover points, but only after the
                    // shoot step. Otherwise the player hides.
                    if ((tpad.CheckRelativeSwipeLength(0.5f) == 1 || tpad.CheckRelativeSwipeLength(0.5f) == 2)
                        || (pressed))
                    {
                        if ((selectedEnemy != null) && pressed)
                        {
                            OutCover();
                        }
                        else if (shootTutorial && (selectedEnemy == null))
                        {
                            ShootTutor();
                        }
                    }
                    else
                    {
                        outOfCover = false; // игрок прячется
                        playerControl.StopShooting();
                        if (!outOfCover)
                            lookTarget = (currentCoverPoint.transform.position - currentCoverPoint.transform.forward);
                        playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.LookRotation(lookTarget - playerTransform.position), Time.fixedDeltaTime * 2);
                    }
                }
                else
                {
                    // Before the target step, the player always stays hidden, whatever the input.
                    outOfCover = false; // игрок прячется
                    playerControl.StopShooting();
                    if (!outOfCover)
                        lookTarget = (currentCoverPoint.transform.position - currentCoverPoint.transform.forward);
                    playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.LookRotation(lookTarget - playerTransform.position), Time.fixedDeltaTime * 2);
                }
            }
            else if (!playerControl.IsReloading())
            {
                playerControl.StartReload();
            }
        }
    }
    void OnLineComplete()
    {
        // With two lines, finishing the second raises the index to 2, which is above 1, so the
        // encounter ends. Otherwise the new line starts at cover index 0 and its enemies are
        // subscribed.
        currentLineIndex++;
        if (currentLineIndex > (combatLines.Length - 1))
        {
            playerControl.SetNormalState();
            // The coroutine is started by name.
            StartCoroutine("EncounterEnd");
            return;
        }
        else
        {
            currentCoverIndex = 0;
            currentCoverPoint = combatLines[currentLineIndex].linePoints[0];
            foreach (var enemy in combatLines[currentLineIndex].lineEnemies)
            {
                enemy.OnDeath += CheckLineCompletion;
            }
            running = true;
            playerControl.SetNormalState();
            playerCharacterControl.SetTarget(combatLines[currentLineIndex].linePoints[currentCoverIndex].gameObject.transform);
            lookTarget = currentCoverPoint.transform.position;            
        }
    }
    /// <summary>
    /// Runs on each enemy's death. It clears the selection and targeter every time, so the player
    /// must tap again before the next shot.
    /// </summary>
    void CheckLineCompletion()
    {
        bool complete = true;
        selectedEnemy = null;
        if (!shootTutorial)
        {
            shootTutorial = true;
            handler.ShootTutComplete();
        }
        targeter.target = selectedEnemy = null;
        tpad.SetDefault();
        // The line is complete only if every enemy in it reports dead.
        foreach (var enemy in combatLines[currentLineIndex].lineEnemies)
        {
            complete = complete && enemy.IsDead();
        }
        if (complete)
        {
            MoveToLeftShelvingTutor.SetActive(false);
            ImgViewScr.I.DestroyImage();
            OnLineComplete();
            TutorialMissionController.Instance.ActiveArrow(true);//включаем стрелку
            // KillTwoCop fires when a death finishes the line, and KillOneCop fires on any death
            // that leaves it unfinished.
            if (KillTwoCop != null)
                KillTwoCop.Invoke();
        }
        else
        {
            MoveToLeftShelvingTutor.SetActive(true);
            isLeftMove = true;
            // Turns off the shoot button's animation and label and shows the left-move hint, which
            // OnEndTouch waits for.
            ShootButton.GetComponent<AnimationsInCanvas>().enabled = false;
            ButtonFireText.enabled = false;
            if (KillOneCop != null)
                KillOneCop.Invoke();
        }

    }
    /// <summary>
    /// Fires once, because the collider is disabled afterwards. The cover point is read before the
    /// index is reset, and both use index 0 on the first entry.
    /// </summary>
    void OnTriggerEnter(Collider other)//данный метод вызывается при столкновении с чем то
    {
        if (other.gameObject.CompareTag("Player")){
            currentCoverPoint = combatLines[currentLineIndex].linePoints[currentCoverIndex];
            combatStarted = true;
            PlCtrl.I.SetAIControl();
            playerCharacterControl.SetTarget(combatLines[currentLineIndex].linePoints[currentCoverIndex].gameObject.transform);
            currentCoverIndex = 0;
            GetComponent<BoxCollider>().enabled = false;
        }
    }
    public bool IsInCombat()
    {
        return inCombat;
    }
    void GetEnemyByRaycast(Vector2 pointerPos)
    {
        // Picking works before the target step, or after both the shoot and move steps. Between
        // those stages, taps select nothing.
        if (inCombat && !(targetTutorial && (!shootTutorial || !moveTutorial)))
        {
            Ray ray = TPCam.ScreenPointToRay(pointerPos);
            // Of all hits within 1000 units, the nearest living TutorialEnemyDude whose hit
            // collider is tagged Team1 wins.
            RaycastHit[] hits = Physics.RaycastAll(ray, 1000);
            float minDist = float.MaxValue;
            TutorialEnemyDude target = null;
            foreach (var hit in hits)
            {
                var enemyDude = hit.collider.gameObject.GetComponentInParent<TutorialEnemyDude>();
                var enemysObject = hit.collider.gameObject;
                if (minDist > hit.distance && enemyDude != null && enemysObject.CompareTag("Team1") && !enemyDude.IsDead())
                {
                    minDist = hit.distance;
                    target = enemyDude;
                }
            }
            if (hits.Length != 0 && target != null)
            {
                // Before the target step, only lineEnemies[1] is accepted. A tap on any other
                // enemy leaves the selection unchanged.
                if (!targetTutorial) // обработка первого таргетирования
                {
                    if (target.gameObject == combatLines[currentLineIndex].lineEnemies[1].gameObject)
                    {
                        ShootButton.GetComponent<AnimationsInCanvas>().enabled = true;
                        targetTutorial = true;
                        handler.TargetTutComplete();
                        Debug.Log("selectedEnemy=" + selectedEnemy);
                        selectedEnemy = target.gameObject;
                        targeter.target = target.targetPos.gameObject;
                        target.StopHighLight();
                    }
                }
                else {
                    selectedEnemy = target.gameObject;
                    targeter.target = target.targetPos.gameObject;
                    target.StopHighLight();
                }
            }
            else
            {
                Debug.Log("NULL=");
                // A tap that hits no valid enemy clears the selection.
                targeter.target = selectedEnemy= null;
            }
        }
    }
    public bool IsInCover()
    {
        return !outOfCover;
    }
    /// <summary>
    /// Raised when the AI reaches its target. It ends the run and sets the side pose for tall
    /// covers, and TALL_R also clears handler.shooting.
    /// </summary>
    void ReachedPoint()
    {
        if (inCombat)
        {
            running = false;
            switch (currentCoverPoint.type)
            {
                case CoverType.TALL_R:
                    {                        
                        handler.shooting = false;
                        playerControl.SetCoverRight();
                        break;
                    }
                case CoverType.TALL_L:{
                        playerControl.SetCoverLeft();
                        break;
                    }
                case CoverType.TALL_B: break;
                case CoverType.LOW: break;
                default: break;
            }
        }		
    }
    void EnableButton()
    {
        if (ShootButton)
        {
            ShootButton.SetActive(true);
        }
        // Clears any press left from before the button appeared.
        pressed = false;
    }
    void DisableButton()
    {
        if (ShootButton)
        {
            ShootButton.SetActive(false);
        }
    }
    void SetPressed(bool isPressed)
    {
        // Sends ClickButtonFire and starts the hold timer only while OnTestKostili is set.
        pressed = isPressed;
        if (OnTestKostili)
        {
            if (ClickButtonFire != null)
            {
                ClickButtonFire.Invoke(isPressed,selectedEnemy!=null);
            }
            if (isPressed)
            {
                TimeToPress = Time.time + 1.5f;
            }
        }
    }
    void EnableButtonTrigger()
    {
        // Builds one PointerDown entry and one PointerUp entry that set and clear pressed.
        EventTrigger.Entry pressedEvent = new EventTrigger.Entry();
        pressedEvent.eventID = EventTriggerType.PointerDown;
        pressedEvent.callback.RemoveAllListeners();
        pressedEvent.callback.AddListener((eventData) => { SetPressed(true); });
        EventTrigger.Entry releasedEvent = new EventTrigger.Entry();
        releasedEvent.eventID = EventTriggerType.PointerUp;
        releasedEvent.callback.RemoveAllListeners();
        releasedEvent.callback.AddListener((eventData) => { SetPressed(false); }); ;
        ShootButtonEventTrigger.triggers.Add(pressedEvent);
        ShootButtonEventTrigger.triggers.Add(releasedEvent);
    }
    void DisableButtonTrigger()
    {
        ShootButtonEventTrigger.triggers.Clear();
    }
}
