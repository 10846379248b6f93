using UnityEngine;

/// <summary>
/// One gun and its ammo: CurrentCountAmmoInCage rounds in the clip and CountAmmo in reserve,
/// OverAllAmmo both together, at most Info.MaxCountAmmo. Reading Shot fires one round when the gun
/// is ready; an empty clip starts a reload instead.
/// </summary>
public class PropertiesWeapon : MonoBehaviour
{
    public WeaponsKinds Type;
    public WeaponsSubTypes SubType;
    public WeaponInfo Info = new WeaponInfo(30, 300, 1, 10, 2f, 0.2f, 60f);

    /// <summary>
    /// Muzzle flash, shown by each shot.
    /// </summary>
    public GameObject ViewEffect;

    [HideInInspector]
    public int CurrentCountAmmoInCage;
    [HideInInspector]
    public int CountAmmo;

    private bool unlimitAmmo;
    private float readyTime;

    public int CurCountAmmoInCage
    {
        get { return CurrentCountAmmoInCage; }
    }

    public int OverAllAmmo
    {
        get { return CurrentCountAmmoInCage + CountAmmo; }
    }

    /// <summary>
    /// The whole ammo; setting it keeps what fits of the clip (loads an empty one) and puts the
    /// rest in reserve.
    /// </summary>
    public int ChangeCountAmmo
    {
        get { return OverAllAmmo; }
        set
        {
            int all = Mathf.Clamp(value, 0, Info.MaxCountAmmo);
            CurrentCountAmmoInCage = CurrentCountAmmoInCage > 0 ? Mathf.Min(CurrentCountAmmoInCage, all) : Mathf.Min(Info.MaxCountAmmoInCage, all);
            CountAmmo = all - CurrentCountAmmoInCage;
        }
    }

    public bool FullAmmo
    {
        get { return OverAllAmmo >= Info.MaxCountAmmo; }
    }

    /// <summary>
    /// With unlimited ammo shots do not use rounds up.
    /// </summary>
    public bool UnlimitAmmo
    {
        get { return unlimitAmmo; }
    }

    public bool SetUnlimitAmmo
    {
        set { unlimitAmmo = value; }
    }

    /// <summary>
    /// Fires one round if the clip has one and the gun is not reloading or between shots.
    /// </summary>
    public bool Shot
    {
        get
        {
            if (Time.time < readyTime)
                return false;
            if (CurrentCountAmmoInCage <= 0)
            {
                GunReloadAmmo();
                return false;
            }
            if (!unlimitAmmo)
                CurrentCountAmmoInCage--;
            readyTime = Time.time + Info.BetweenShots;
            if (ViewEffect)
                ViewEffect.SetActive(true);
            return true;
        }
    }

    /// <summary>
    /// Loads a full clip at once; like a real gun it is ready to fire again only after
    /// Info.ReloadTime. Nothing happens with a full clip or an empty reserve.
    /// </summary>
    public void GunReloadAmmo()
    {
        int need = Info.MaxCountAmmoInCage - CurrentCountAmmoInCage;
        if (need <= 0 || CountAmmo <= 0)
            return;
        int take = Mathf.Min(need, CountAmmo);
        CurrentCountAmmoInCage += take;
        CountAmmo -= take;
        readyTime = Time.time + Info.ReloadTime;
    }

    /// <summary>
    /// Gives the gun countAmmo rounds in all and a loaded clip.
    /// </summary>
    public void Init(int countAmmo)
    {
        CurrentCountAmmoInCage = 0;
        ChangeCountAmmo = countAmmo;
        readyTime = 0f;
    }

    /// <summary>
    /// Fills the clip from the reserve, ready to fire.
    /// </summary>
    public void Init()
    {
        int take = Mathf.Min(Info.MaxCountAmmoInCage - CurrentCountAmmoInCage, CountAmmo);
        if (take > 0)
        {
            CurrentCountAmmoInCage += take;
            CountAmmo -= take;
        }
        readyTime = 0f;
    }

    /// <summary>
    /// Takes the gun in hand: shown, with the muzzle flash off.
    /// </summary>
    public void ActivePW()
    {
        gameObject.SetActive(true);
        if (ViewEffect)
            ViewEffect.SetActive(false);
    }
}
