/*
 * Drives a cover-shooting enemy that acts only while coverSystem is in combat on the line equal to
 * its lineN. On first activation it creates a target marker under targeterPanel. It then
 * alternates between popping out to fire for up to 1.5 s and hiding for 2 or 3 s. HealScr's death
 * event marks it dead, moves it and its children to layer 11, hides the marker, raises OnDeath
 * once and spawns blood.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class EnStrangerScr : CheatKostilForAnimatorLoop
{
    public event UnityAction OnDeath;

    public GameObject hitPrefab;
    public GameObject selfTargetMarker;
    public GameObject targeterPanel;

    public bool highlighted;

    public Transform coverPos;
    public Transform targetPos;

    public CoverSysScr coverSystem;

    private bool dead = false;
    private bool crouch = false;
    private bool marked = false;

    private TargeterController selfTargeter;
    private NavMeshAgent selfAgent;

    private float coverTimer;
    private float reloadTimer;

    CoverType cover;

    GunfireScrN weapon;

    Animator anim;

    private int lineN;

    private bool outOfCover = true;

    void Start ()
	{
	    GetComponent<HealScr>().OnDeath += Death;
	    GetComponent<HealScr>().Set_Health_Armor(-1, -1);
        anim = GetComponentInChildren<Animator>();
        weapon = GetComponentInChildren<GunfireScrN>();
        PopBack();
	}

    private void OnEnable()
    {
        // OnEnable runs before Start, so cover is set by the time Start calls PopBack.
        cover = coverPos.gameObject.GetComponent<CoverPoint>().GetCoverType();
    }

    public void StopHighLight() {
        highlighted = false;
        selfTargetMarker.GetComponent<TargeterController>().highlighted = false;
    }
	
	void Update ()
	{
        if(!dead && coverSystem.IsInCombat() && coverSystem.GetCurrentLine() == lineN)
	    {
	        if (!marked)
	        {
                marked = true;

                selfTargetMarker= Instantiate(PrefabsData.Get("TargetMarker"));

	            selfTargetMarker.transform.SetParent(targeterPanel.transform);
                // SetParent keeps world scale by default, so local scale is reset to 1 under the
                // panel.
                selfTargetMarker.transform.localScale = new Vector3(1,1,1);

                selfTargeter = selfTargetMarker.GetComponent<TargeterController>();
                selfTargeter.combatCam = coverSystem.TPCam;
                selfTargeter.target = targetPos.gameObject;
                selfTargeter.highlighted = highlighted;
            }

            CoverAI();
	    }

	    else if (outOfCover && !dead)
	    {
	        // Outside its active line, the enemy returns to cover. PopBack clears outOfCover, so
	        // this runs once per exposure.
	        PopBack();
	    }
	}

    private void CoverAI()
    {
        if (outOfCover)
        {
            // The exposed phase lasts while both coverTimer and ammo remain. Aim uses the player's
            // targetPos with its height replaced by this enemy's own y, so only yaw changes.
            if (coverTimer > 0 && weapon.currentAmmo > 0)
            {
                coverTimer -= Time.deltaTime;
                transform.rotation = Quaternion.Lerp(transform.rotation,
                    Quaternion.LookRotation((new Vector3(PlScrN.Info.TF.GetComponent<CoverCombatMainCharController>().targetPos.position.x, transform.position.y, PlScrN.Info.TF.GetComponent<CoverCombatMainCharController>().targetPos.position.z)) - transform.position), Time.deltaTime * 4);
            }
            else
            {
                PopBack();
                // The int overload of Random.Range excludes the maximum and returns −1 or 0, so
                // cover lasts 2 or 3 s.
                reloadTimer = 3 + Random.Range(-1, 1);
            }
        }
        else if (reloadTimer > 0)
        {
            reloadTimer -= Time.deltaTime;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(coverPos.forward), Time.deltaTime * 2);
        }
        else
        {
            PopOut();
            // The next exposure lasts at most 1.5 s.
            coverTimer = 1.5f;
        }

        // Keeps the marker's highlight in step with this enemy's public flag.
        if (!dead && selfTargeter.highlighted != highlighted)
            selfTargeter.highlighted = highlighted;
    }

    private void PopOut()
    {
        anim.SetBool("fire", true);
        outOfCover = true;
    }

    private void PopBack()
    {
        anim.SetBool("fire", false);

        // TALL_B and any unlisted cover type set no flag. Flags set here are never cleared, so
        // FireCycle reads them to choose the shot side.
        switch (cover)
        {
            case CoverType.TALL_L:
                anim.SetBool("CoverL", true);
                break;
            case CoverType.TALL_R:
                anim.SetBool("CoverR", true);
                break;
            case CoverType.TALL_B:
                break;
            case CoverType.LOW:
                anim.SetBool("Crouch",true);
                break;
        }

        // Ammo refills every time the enemy returns to cover.
        weapon.currentAmmo = weapon.clipSize;

        outOfCover = false;
    }

    private void Death(GameObject whatever)
    {
        dead = true;
        transform.gameObject.layer = 11;

        // The true argument includes inactive children.
        foreach (Transform item in GetComponentsInChildren<Transform>(true))
        {
            item.gameObject.layer = 11;
        }

        selfTargetMarker.SetActive(false);

        if (OnDeath != null) OnDeath();

        GetComponent<HealScr>().OnDeath -= Death;

        // Clearing OnDeath drops all subscribers, so it cannot be raised a second time.
        OnDeath = null;
        StartCoroutine(StartBleed());
        anim.SetTrigger(AnimatorHashes.t_FallGround);
        anim.SetBool("Crouch", false);
    }

    IEnumerator StartBleed() {
        yield return new WaitForSeconds(1f);
        GameObject Pool = BullHitCtrlPool.I.GetBloodObjectFromPool();
        Pool.transform.position = transform.position + transform.up * 0.01f;
        Pool.SetActive(true);
        Pool.GetComponent<ParticleSystem>().Stop();
        Pool.GetComponent<ParticleSystem>().Play();
    }

    public bool IsDead()
    {
        return dead;
    }

    /// <summary>
    /// Same side rule as CutScene_EnemySimpleFire, but shots are ignored after death.
    /// </summary>
    public void FireCycle()
    {
        if (!dead)
        {
            if (anim.GetBool("CoverL"))
            {
                weapon.FireShot(1);
            }
            else if (anim.GetBool("CoverR"))
            {
                weapon.FireShot(2);
            }
            else
            {
                weapon.FireShot(0);
            }
        }
    }

    public void SetLine(int index)
    {
        // Update compares lineN with coverSystem.GetCurrentLine to decide whether this enemy is
        // active.
        lineN = index;
    }

    public int GetLine()
    {
        return lineN;
    }
}
