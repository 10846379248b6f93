/*
 * Runs one cover-shooting enemy. While State is ACTIVE, Update cycles through HIDE, RELOAD_GUN,
 * STICK_OUT and SHOOTING, asking EnemyHallwayAnimator to pop out or back and timing each phase
 * with random durations. Shots come from FireCycle, which passes the animator's cover side to
 * GunFireReworkN. When the weapon cannot fire, it raises ReloadingEvent, and this class turns that
 * into the reload animation. HealScr.OnDeath leads to Death, which frees the cover points, hides
 * the target marker and starts bleeding. SetActive can bring a dead enemy back through
 * Ressurrection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class HWenemy : MonoBehaviour
{
    public bool highlighted;
	private bool inCover = false;
    
    /// <summary>
    /// Starts as RELOAD_GUN, but OnEnable and Ressurrection reset it to HIDE.
    /// </summary>
    private ActionState InnerState = ActionState.RELOAD_GUN;
    private EnemyHallwayState State;

    public GameObject hitPrefab;
    private GameObject selfTargetMarker;
    private GameObject targeterPanel;
    private TargReworkN TFtarg;

    public GameObject targetPos;

    private Transform tform;
    private Transform playerTransform;
    private CapsuleCollider itColl;

    [HideInInspector]
    public HealScr selfHealther;
    private float covTm, reloadTm;
    private CoverType coverType;

    public CoverPoint coverPoint;
    public CoverPoint positionPointTemp;
    private Transform covPos;
    // возможно монтирую на самого бота, возможно на что-то другое
    public GunFireReworkN weapon;
    public EnemyHallwayAnimator anim;
    /// <summary>
    /// A single 1 s wait, reused by every bleed coroutine.
    /// </summary>
    YieldInstruction yi = new WaitForSeconds(1f);

    public event UnityAction OnDeath;
    // методы жизненного цикла компонента

    void Awake ()
    {
        selfHealther = GetComponent<HealScr>();
        itColl = GetComponent<CapsuleCollider>();

        if (!weapon)
            weapon = GetComponentInChildren<GunFireReworkN>();

        tform = transform;
    }

	void OnEnable ()
    {
        if (!anim)
            anim = GetComponent<EnemyHallwayAnimator>();

        // Subscribed on each enable and removed in OnDisable or Death, so repeated enables do not
        // stack handlers.
        weapon.ReloadingEvent += StartReload;

        if (selfHealther)
            selfHealther.OnDeath += Death;
        // Without a cover point the enemy uses TALL_B, which PopBack handles only by clearing
        // b_Fire.
        if (coverPoint)
        {
            covPos = coverPoint.selfTransform;
            coverType = coverPoint.type;
        }
        else
            coverType = CoverType.TALL_B;

        if (PlScrN.Info.TF)
            playerTransform = PlScrN.Info.TF;

        InnerState = ActionState.HIDE;
        // PopBack returns false, so inCover starts out false.
        inCover = anim.PopBack(coverType);
    }

    void OnDisable ()
    {
        if (anim && weapon)
            weapon.ReloadingEvent -= StartReload;

        if (selfHealther)
            selfHealther.OnDeath -= Death;
    }

    void Update()
    {
        // стейт-машина
        if (State == EnemyHallwayState.ACTIVE)
        {
            // HIDE and STICK_OUT each last a single frame, RELOAD_GUN waits 2 to 4 s, and SHOOTING
            // lasts 1.5 to 2 s. For example, a reloadTm of 3 and a covTm of 1.7 give about 4.7 s
            // per cycle.
            switch (InnerState)
            {
                case ActionState.SHOOTING:
                    if (covTm > 0f)
                        covTm -= Time.deltaTime;

                    else
                    {
                        if (weapon)
                            weapon.StopShootingEffect();
                        InnerState = ActionState.HIDE;
                    }
					// Turns toward the player on the horizontal plane only, easing by deltaTime *
					// 2 each frame; this also runs on the frame that switches to HIDE.
					Vector3 shootingTarget = playerTransform.position;
					shootingTarget.y = tform.position.y;
					tform.rotation = Quaternion.Lerp(tform.rotation, Quaternion.LookRotation(shootingTarget - tform.position), Time.deltaTime*2f);
                    break;

                case ActionState.RELOAD_GUN:
                    // The effect is forced off on every frame of the wait.
                    if (weapon)
                        weapon.StopShootingEffect();
                    if (reloadTm > 0f)
                        reloadTm -= Time.deltaTime;
                    else
                        InnerState = ActionState.STICK_OUT;
                    
                    break;

                case ActionState.HIDE:
                    inCover = anim.PopBack(coverType);
                    reloadTm = Random.Range(2f, 4f);
                    if (weapon)
                        weapon.StopShootingEffect();
                    InnerState = ActionState.RELOAD_GUN;
                    break;

                case ActionState.STICK_OUT:
                    covTm = 1.5f + Random.Range(0f, 0.5f);
                    inCover = anim.PopOut();
                    InnerState = ActionState.SHOOTING;
                    break;
            }
        }
        else if (inCover && State != EnemyHallwayState.DEAD)
        {
            // Outside ACTIVE, an enemy left out of cover by PopOut is sent back once; PopBack's
            // false return then stops the repeat.
            inCover = anim.PopBack(coverType);
        }
    }

    // разные служебные штуки
    public bool IsDead()
    {
        return State == EnemyHallwayState.DEAD;
    }

    private void Death(GameObject whatever)
    {
        // у этого скрипта может быть только одна смерть
        selfHealther.OnDeath -= Death;

        if (weapon)
            weapon.StopShootingEffect();
        // Set before the callbacks below, so IsDead already reports true to OnDeath listeners.
        State = EnemyHallwayState.DEAD;

        SetNewLayer();

        if (coverPoint)
        {
            coverPoint.SetFreePoint();
        }
        if (positionPointTemp)
        {
            positionPointTemp.SetFreePoint();
        }

        if (selfTargetMarker)
            selfTargetMarker.SetActive(false);

        if (OnDeath != null)
            OnDeath();

        // With the collider disabled, raycasts no longer hit the body.
        itColl.enabled = false;
        // крестик закончился
        if (TFtarg)
            TFtarg.gameObject.SetActive(false);
        // запуск кровотечения
        if (gameObject.activeSelf)
            StartCoroutine(StartBleed());
        anim.DeathAnimation();

        weapon.ReloadingEvent -= StartReload;
    }

    private void SetNewLayer ()
    {
        // Moves the body and every child, including inactive ones, to layer 13.
        tform.gameObject.layer = 13;

        foreach (Transform itc in GetComponentsInChildren<Transform>(true))
            itc.gameObject.layer = 13;
    }

    public void DisableEnemy()
    {
        if (TFtarg)
            TFtarg.gameObject.SetActive(false);


        gameObject.SetActive(false);
    }
    public void SetActive ()
    {
        // A dead enemy first has its health reset through Set_Health_Armor(-1, -1); Ressurrection
        // acts only if HealScr then reports isLived.
        if (State == EnemyHallwayState.DEAD)
        {
            selfHealther.Set_Health_Armor(-1, -1);
            Ressurrection();
        }
        // Overrides the PREPARE state set by Ressurrection.
        State = EnemyHallwayState.ACTIVE;

        if (weapon)
        {
            weapon.InitWeapon();
        }
    }
    public void Ressurrection ()
    {
        if (selfHealther.isLived)
        {
            transform.position = coverPoint.selfTransform.position;
            itColl.enabled = true;
            inCover = false;

            State = EnemyHallwayState.PREPARE;
            InnerState = ActionState.HIDE;

            if (TFtarg)
                TFtarg.gameObject.SetActive(true);

            // Removing before adding leaves exactly one Death handler, even if one was still
            // attached.
            selfHealther.OnDeath -= Death;
            selfHealther.OnDeath += Death;
        }
    }
    IEnumerator StartBleed()
    {
        yield return yi;

        GameObject BloodFromPool = BullHitCtrlPool.I.GetBloodObjectFromPool();
        // The blood is placed 0.01 units along the enemy's up axis, and Stop followed by Play
        // restarts the particle system from the beginning when a pooled object is reused.
        BloodFromPool.transform.position = tform.position + tform.up * 0.01f;
        BloodFromPool.SetActive(true);

        ParticleSystem bloodParticle = BloodFromPool.GetComponent<ParticleSystem>();
        bloodParticle.Stop();
        bloodParticle.Play();
    }

    public void StopHighLight()
    {
        highlighted = false;
        // Looks up the marker component lazily when it is not cached yet.
        if (!TFtarg)
            TFtarg = selfTargetMarker.GetComponent<TargReworkN>();
        if (TFtarg)
            TFtarg.highlighted = false;
    }

    public void FireCycle()
    {
        // The shooting mode is 1 for left cover, 2 for right cover and 0 otherwise, read back from
        // the animator's bools.
        if (State == EnemyHallwayState.ACTIVE)
        {
            // получаю значение высоты оружия
            int shootingMode = anim.ReturnShootingMode();
            // стреляю с проверкой на попадание
            weapon.FireShot(shootingMode, true);
      
        }
    }

    // тормознул перезарядку
    public void ReloadComplete()
    {
        StopReload();
    }

    // создаю мишень целеуказателя
    private void CreateMarker ()
    {
        selfTargetMarker = Instantiate (PrefabsData.Get("TargetMarkerNew"));
        selfTargetMarker.transform.SetParent (targeterPanel.transform);
        selfTargetMarker.transform.localScale = Vector3.one;

        TFtarg = selfTargetMarker.GetComponent<TargReworkN>();
    }

    // ставлю ее целеуказателю
    public void SetMarker()
    {
        // Creates the marker when either the object or its component reference is missing.
        if (!TFtarg || !selfTargetMarker)
            CreateMarker();

        TFtarg.target = targetPos.gameObject;
        TFtarg.highlighted = highlighted;
    }
    public void SetMarkerVisibility(bool isVisible)
    {
        if (TFtarg)
            TFtarg.gameObject.SetActive(isVisible);
    }

    private void StartReload ()
    {
        if (anim)
            anim.ReloadAnimation(true);
    }
    private void StopReload ()
    {
        if (anim)
            anim.ReloadAnimation(false);
    }
}
