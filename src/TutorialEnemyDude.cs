/*
 * Drives a tutorial enemy. While the cover system reports combat, each frame makes sure its target
 * marker exists, then cycles between leaning out to fire and hiding to reload. Outside combat, an
 * enemy that is out of cover steps back. When its HealScr reports death, it raises OnDeath once,
 * moves itself and its children to layer 11, and spills blood after a second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Begin records the current position, and End moves the transform back there, so Begin must come
/// first.
/// </summary>
public class CheatKostilForAnimatorLoop : MonoBehaviour {
    Vector3 posBeforePop;

    public void End()
    {
        transform.position = posBeforePop;
    }

    public void Begin()
    {
        posBeforePop = transform.position;
    }
}
public class TutorialEnemyDude : CheatKostilForAnimatorLoop
{
    /// <summary>
    /// The cover system sets this, and SetMarker and CoverAI copy it to the marker.
    /// </summary>
    public bool highlighted = false;
    bool dead = false;
    bool outOfCover = false;
    bool crouch = false;
    bool marked = false;
    public GameObject hitPrefab;
    public GameObject selfTargetMarker;
    public GameObject targeterPanel;
    public TargeterController selfTargeter;
    public Transform coverPos;
    public Transform targetPos;
    public TutorialCoverSystem coverSystem;
    NavMeshAgent selfAgent;
    HealScr selfHealther;
    float coverTimer = 0;
    float reloadTimer = 0;
    /// <summary>
    /// Counts down once from one second during out-of-cover time. After that, each frame with ammo
    /// adds 0.015 to coverTimer.
    /// </summary>
    float shotCD = 1f;
    CoverType cover;
    GunfireScrN weapon;
    Animator anim;
    public event UnityEngine.Events.UnityAction OnDeath;
    private void Awake()
    {
        selfHealther = GetComponent<HealScr>();
    }
    private void Start()
    {
        if (selfHealther == null)
            selfHealther = GetComponent<HealScr>();
        selfHealther.Set_Health_Armor(-1, -1);
        selfHealther.OnDeath += Death;
        anim = GetComponentInChildren<Animator>();
        weapon = GetComponentInChildren<GunfireScrN>();
        PopBack();
    }

    private void OnEnable()
    {
        // The cover type comes from the CoverPoint on coverPos, and PopBack uses it to pick the
        // cover pose.
        cover = coverPos.gameObject.GetComponent<CoverPoint>().GetCoverType();
    }
    public void ManualSetMarker()
    {
        // The marked flag keeps the marker from being created more than once.
        if (!marked)
        {
            marked = true;
            CreateMarker();
            SetMarker();
        }
    }

    private void Update()
    {
        if (!dead && coverSystem.IsInCombat())
        {
            ManualSetMarker();
            CoverAI();
        }
        else if (outOfCover && !dead)
        {
            PopBack();
        }
    }
    void CreateMarker()
    {
        selfTargetMarker = Instantiate(PrefabsData.Get("TargetMarker"));
        selfTargetMarker.transform.SetParent(targeterPanel.transform);
        selfTargetMarker.transform.localScale = Vector3.one;
        selfTargeter = selfTargetMarker.GetComponent<TargeterController>();
    }
    public void SetMarker()
    {
        // Recreates the marker if either reference is missing.
        if (!selfTargeter || !selfTargetMarker)
        {
            CreateMarker();
        }
        selfTargeter.combatCam = coverSystem.TPCam;
        selfTargeter.target = targetPos.gameObject;
        selfTargeter.highlighted = highlighted;
    }
    /// <summary>
    /// Cycles through leaning out for 1.5 s and hiding during a reload. Random.Range with ints
    /// excludes the maximum, so the reload lasts 2 or 3 seconds.
    /// </summary>
    void CoverAI()
    {
        if (outOfCover && coverTimer <= 0)
        {
            PopBack();
            reloadTimer = 3 + Random.Range(-1, 1);
        }
        else if (!outOfCover && reloadTimer <= 0)
        {
            coverTimer = 1.5f;
            PopOut();
        }
        else if (coverTimer > 0)
        {
            coverTimer -= Time.deltaTime;
            if (shotCD > 0)
            {
                shotCD -= Time.deltaTime;
            }
            else if (weapon.currentAmmo > 0)
            {
                // With ammo left after the cooldown, the net change per frame is 0.015 minus
                // deltaTime, for example -0.005 at 0.02 s, so the enemy stays out far longer.
                coverTimer += 0.015f;
            }
            // Turns toward the player's targetPos on the horizontal plane only.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(new Vector3(PlScrN.Info.TF.GetComponent<CoverCombatMainCharController>().targetPos.position.x, transform.position.y, PlScrN.Info.TF.GetComponent<CoverCombatMainCharController>().targetPos.position.z) - transform.position), Time.deltaTime * 2);
        }
        else if (reloadTimer > 0)
        {
            reloadTimer -= Time.deltaTime;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(coverPos.forward), Time.deltaTime * 2);
        }
        if (!dead && selfTargeter != null)
            if (selfTargeter.highlighted!=highlighted)
                {selfTargeter.highlighted = highlighted; }
    }
    void PopOut()
    {
        anim.SetBool("fire", true);
        outOfCover = true;
    }

    void PopBack()
    {
        anim.SetBool("fire", false);
        switch (cover)
        {
            case CoverType.TALL_L: anim.SetBool("CoverL", true); break;
            case CoverType.TALL_R: anim.SetBool("CoverR", true); break;
            case CoverType.LOW: break;
        }
        // Hiding refills the clip.
        weapon.currentAmmo = weapon.clipSize;
        outOfCover = false;
    }
    void Death(GameObject whatever)
    {
        dead = true;
        // Every child, inactive ones included, moves to the same layer.
        gameObject.layer = 11;
        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = 11;
        }
        selfTargetMarker.SetActive(false);
        if (OnDeath != null)
            OnDeath.Invoke();
        selfHealther.OnDeath -= Death;
        // Listeners are dropped after one call, so CheckLineCompletion runs once per enemy.
        OnDeath = null;
        StartCoroutine(StartBleed());
        anim.SetTrigger(AnimatorHashes.t_FallGround);
        anim.SetBool("Crouch", false);
    }
    IEnumerator StartBleed()
    {
        yield return new WaitForSeconds(1f);
        // Takes a blood object from the pool and places it just above the body, then restarts its
        // particles.
        GameObject Pool= BullHitCtrlPool.I.GetBloodObjectFromPool();
        Pool.transform.position = transform.position + transform.up * 0.01f;
        Pool.SetActive(true);
        var _ps = Pool.GetComponent<ParticleSystem>();
        _ps.Stop();
        _ps.Play();
    }
    public bool IsDead()
    {
        return dead;
    }
    public void StopHighLight()
    {
        highlighted = false;
        if (!selfTargeter)
        {
            // Fetches the targeter from the marker if it has not been cached yet.
            selfTargeter = selfTargetMarker.GetComponent<TargeterController>();
        }
        selfTargeter.highlighted = false;
        selfTargeter.StopColorAnimation();
    }
    public void FireCycle()
    {
        if (!dead)
        {
            // The shot variant follows the cover pose: 1 for CoverL, 2 for CoverR and 0 otherwise.
            if (anim.GetBool("CoverL"))
                weapon.FireShot(1, true);
            else if (anim.GetBool("CoverR"))
                weapon.FireShot(2, true);
            else
                weapon.FireShot(0, true);
        }
    }
}
