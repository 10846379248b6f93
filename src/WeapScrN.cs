using UnityEngine;

/// <summary>
/// The player's weapon in hand. ChooseWeapon takes one of the available weapons of data (Hands
/// and FISTS mean none); while the attack button is held the weapon in hand fires at the
/// crosshair's target, or straight ahead without one.
/// </summary>
public class WeapScrN : MonoBehaviour
{
    public WeapDatN data;
    public WeaponMode ShootingMode = WeaponMode.CUSTOM;

    [SerializeField]
    private WeaponsSubTypes currentTypeWeapon = WeaponsSubTypes.Hands;

    /// <summary>
    /// Height above the feet where shots start.
    /// </summary>
    private const float shotHeight = 1.5f;

    private PropertiesWeapon pw;
    private Animator anim;
    private HealScr selfHealth;
    private bool isShooting;

    public WeaponsSubTypes CurrentTypeWeapon
    {
        get { return currentTypeWeapon; }
    }

    /// <summary>
    /// The weapon in hand, null when bare-handed.
    /// </summary>
    public PropertiesWeapon PW
    {
        get { return pw; }
    }

    private void Awake()
    {
        if (data == null)
            data = GetComponent<WeapDatN>();
        anim = GetComponent<Animator>();
        selfHealth = GetComponent<HealScr>();
    }

    /// <summary>
    /// False when a weapon of that subtype is not available; the weapon in hand stays then.
    /// </summary>
    public bool ChooseWeapon(WeaponsSubTypes subType)
    {
        PropertiesWeapon newPW = null;
        if (subType != WeaponsSubTypes.Hands && subType != WeaponsSubTypes.FISTS)
        {
            if (data == null || !data.CheckAvailableWeapon(subType, ref newPW))
                return false;
        }
        if (pw != null && pw != newPW)
            pw.gameObject.SetActive(false);
        pw = newPW;
        currentTypeWeapon = subType;
        if (pw != null)
            pw.ActivePW();
        if (anim != null)
            anim.SetFloat(AnimatorHashes.f_WeaponChoose, (int)subType - 2);
        return true;
    }

    /// <summary>
    /// The attack button's press (true) and release (false). In the hallway fight the cover
    /// controller also plays the shooting.
    /// </summary>
    public void EbaniyKostilForShoot(bool state)
    {
        isShooting = state;
        if (ShootingMode == WeaponMode.HALLWAY && TestHallwayController.I != null && TestHallwayController.I.mainCharacterCtrl != null)
            TestHallwayController.I.mainCharacterCtrl.Shooooooting(state);
    }

    private void OnDisable()
    {
        isShooting = false;
    }

    private void Update()
    {
        if (isShooting && pw != null && pw.Shot)
            Fire();
    }

    private void Fire()
    {
        Vector3 origin = transform.position + Vector3.up * shotHeight;
        Transform target = CrshPlayer.Instance != null ? CrshPlayer.Instance.TARGET : null;
        Vector3 direction = target != null ? target.position + Vector3.up - origin : transform.forward;

        RaycastHit[] hits = Physics.RaycastAll(origin, direction, pw.Info.MaxDistance);
        int nearest = -1;
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.GetComponentInParent<HealScr>() == selfHealth && selfHealth != null)
                continue;
            if (nearest < 0 || hits[i].distance < hits[nearest].distance)
                nearest = i;
        }
        if (nearest >= 0)
        {
            RaycastHit hit = hits[nearest];
            HealScr human = hit.collider.GetComponentInParent<HealScr>();
            if (human != null)
            {
                human.TakeDamage(pw.Info.DamageInBody, false, hit.point, gameObject);
            }
            else
            {
                CrLScrN car = hit.collider.GetComponentInParent<CrLScrN>();
                if (car != null)
                    car.SetDamage(pw.Info.DamageInOther);
            }
            if (BullHitCtrlPool.I != null)
                BullHitCtrlPool.I.Hit(hit);
        }
        if (ShootCtrlSctN.Instance != null)
            ShootCtrlSctN.Instance.CheckPedestriansAfterShooting(transform, pw.Info.MaxDistance * 0.5f);
    }
}
