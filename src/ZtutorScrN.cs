/*
 * Drives a tutorial character along waypoints with ImprovedAICharacterControl and pauses at a
 * cover point for a scripted firefight. Arrival events and the cover combat's end both go to
 * CutSceneAction, which uses combatReady and combatEnd to decide whether to take cover, leave
 * cover or walk on. Combat start, signalled separately, lets Update alternate bursts and pauses on
 * random timers. After the last waypoint the component disables itself.
 */
using UnityEngine;
using System;
using UnityEngine.Serialization;

[RequireComponent(typeof (ImprovedAICharacterControl))]
public class ZtutorScrN : CheatKostilForAnimatorLoop
{

    public GameObject[] waypoints;
    public TutHandlerScr tutor;
    public Transform target;
    private bool combatReady;
    private bool combatStart;
    private bool combatEnd;
    /// <summary>
    /// Index into waypoints; Start targets waypoints[0], so the array must not be empty.
    /// </summary>
    private int currentWaypoint;
    public TutorialCoverSystem tutorCoverCombat;


    private ImprovedAICharacterControl controller;   
    private Animator anim;
    private float timer;
    private float gunTimer;
    public GunfireScrN shootModule;
    public AudioSource shotSound;
    public float gunCD=0.3333f;
     
    private void Awake()
    {
        // Fetched in Awake because OnEnable, which Unity calls before Start, subscribes to its
        // WasReachedTarget event.
        controller = GetComponent<ImprovedAICharacterControl>();
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        controller.SetTarget(waypoints[currentWaypoint].transform);
    }

    void OnEnable()
    {

        controller.WasReachedTarget += CutSceneAction;
        tutorCoverCombat.OnCombatStart += CombatStart;
        tutorCoverCombat.OnCombatEnd += CutSceneAction;
    }

    void OnDisable()
    {
        
        controller.WasReachedTarget -= CutSceneAction;
        tutorCoverCombat.OnCombatStart -= CombatStart;
        tutorCoverCombat.OnCombatEnd -= CutSceneAction;

    }

    void Update()
    {
        

        // Sets the shooting module's visibility from combatStart on every frame.
        if(!combatStart)
        {
            shootModule.gameObject.SetActive(false);
        }
        else
        {
            shootModule.gameObject.SetActive(true);
        }

        if(combatStart && !combatEnd)
        {
            if (timer <= 0 && !anim.GetBool("fire"))
            {
                // The int overload of Random.Range excludes its upper bound, so a burst lasts 2 or
                // 3 seconds and the following pause 5, 6 or 7 seconds.
                timer = UnityEngine.Random.Range(2, 4);
                anim.SetBool("fire", true);
            }
            else if(timer <= 0 && anim.GetBool("fire"))
            {
                timer = UnityEngine.Random.Range(5, 8);
                anim.SetBool("fire", false);
                // The clip is refilled at the start of each pause.
                shootModule.currentAmmo = shootModule.clipSize;
            }else
            {
                timer-= TmngrScr.TimeDeltaTime;
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Pers_right_fire_m4")|| anim.GetCurrentAnimatorStateInfo(0).IsName("Default Take"))
                {
                    // gunTimer is reset only while a firing or default animation state plays and
                    // the gun's right axis is within 10 degrees of the target direction.
                    if (gunTimer <= 0 && Vector3.Angle(target.position - transform.position, shootModule.transform.right) < 10)
                    {
                        gunTimer = gunCD;
                    }
                }
            }
          
            if (anim.GetBool("fire"))
            {
                // While firing, turns toward the target by a frame-scaled fraction each frame.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), Time.deltaTime*4);
            }

            gunTimer -= TmngrScr.TimeDeltaTime;
            
        }
       
    }

    private void MoveToNextPoint()
    {
        currentWaypoint++;
        if (currentWaypoint <= waypoints.Length-1)
        {
            controller.SetTarget(waypoints[currentWaypoint].transform);
        }else
        {
            // Disabling triggers OnDisable, which removes the event listeners.
            enabled = false;
        }
    }

    private void CutSceneAction()
    {
        if(!combatReady)
        {
            // Before combat, reaching a waypoint without a CoverPoint does nothing, so the
            // character waits there. The first cover point puts it into cover and makes its
            // rigidbody kinematic.
            if (waypoints[currentWaypoint].GetComponent<CoverPoint>() != null)
            {
                combatReady = true;
                anim.SetBool("CoverR", true);
                GetComponent<Rigidbody>().isKinematic = true;
            }
        }else
        if(combatReady && !combatEnd)
        {
            // The next call after taking cover, from an arrival or from OnCombatEnd, ends the
            // fight and walks on.
            combatEnd = true;
            anim.SetBool("fire",false);
            anim.SetBool("CoverR", false);
            MoveToNextPoint();
        }else if(combatEnd)
        {
            // Once combat has ended, each further arrival hides the shooting module and advances.
            shootModule.gameObject.SetActive(false);
            MoveToNextPoint();
        }
        
    }

    private void LookTutorial()
    {
        MoveToNextPoint();
    }

    private void CombatStart()
    {
        // Releases the kinematic lock that was set when taking cover.
        GetComponent<Rigidbody>().isKinematic = false;
        combatStart = true;
    }

    public void FireCycle()
    {
        // Returns without firing if called before Start has fetched the Animator or when no
        // shooting module is set.
        if (anim == null || shootModule == null) { return; }
        if (anim.GetBool("CoverL"))
            shootModule.FireShot(1, false);
        else
            shootModule.FireShot(2, false);
    }

}
