/*
 * Fires an enemy weapon by raycast. FireShot asks PropertiesWeapon whether a shot is available and
 * casts a ray if so. When no shot is available, it hides the ViewEffect object and raises
 * ReloadingEvent, which HWenemy uses to start its reload animation. InitWeapon must run before
 * firing so that PropertiesWeapon is found and initialized.
 */
using UnityEngine;
using UnityEngine.Events;

public class GunFireReworkN : MonoBehaviour
{
    public PropertiesWeapon propertiesWeapon;

	public Transform shootPoint;
	private Transform TF;

    private static Vector3 leftPos = new Vector3(-0.35f, 1.5f, 1.16f);
    private static Vector3 centerPos = new Vector3(0.09f, 1.5f, 1.15f);
    private static Vector3 rightPos = new Vector3(0.4f, 1.5f, 1.5f);
    private bool isEffectStarted = false;

    /// <summary>
    /// Spread: a random unit vector scaled by 0.075 is added to the aim direction, so shots scatter
    /// in a small cone.
    /// </summary>
    private float sctr = 0.075f;
    public event UnityAction ReloadingEvent;

    void Awake()
    {
        TF = transform;
    }

	/// <summary>
	/// A re-enabled weapon starts with its ViewEffect hidden.
	/// </summary>
	void OnEnable ()
    {
        StopShootingEffect();
    }

    public void InitWeapon ()
    {
        // Falls back to a search of the children; Init and then ActivePW run only when a
        // PropertiesWeapon exists.
        if (!propertiesWeapon)
            propertiesWeapon = GetComponentInChildren<PropertiesWeapon>();

        if (propertiesWeapon)
        {
            propertiesWeapon.Init(1000);
            propertiesWeapon.ActivePW();
        }
    }

	public void FireShot(int position, bool realShot)
	{
		if (propertiesWeapon != null)
		{
			// When Shot is false, no ray is cast on this call.
			if (propertiesWeapon.Shot)
			{
                if (realShot)
                    RaycastShot(position);
                else
                    NoRaycastShot(position);
			}
            else
            {
                StopShootingEffect();
                if (ReloadingEvent != null)
                    ReloadingEvent ();
            }
		}
	}

    public void StopShootingEffect ()
    {
        isEffectStarted = false;
        if (propertiesWeapon != null)
            if (propertiesWeapon.ViewEffect)
                propertiesWeapon.ViewEffect.SetActive(false);
    }

    public void RaycastShot (int posKey)
    {
        RaycastHit rhit;
        // The ray's range comes from the weapon's MaxDistance.
        if(Physics.Raycast(shootPoint.position, shootPoint.forward + Random.onUnitSphere * sctr, out rhit, propertiesWeapon.Info.MaxDistance))
        {
            GameObject chObj = rhit.collider.gameObject;
            HealScr chHealth = chObj.GetComponentInParent<HealScr>();

            // Only a hit object whose parent HealScr is tagged Player takes damage, a fifth of
            // DamageInBody. Other hits get an impact through BullHitCtrlPool unless the collider
            // is tagged AI, so shots that strike other enemies leave no mark.
            if (chHealth != null && chHealth.gameObject.CompareTag("Player"))
            {
                chHealth.TakeDamage(propertiesWeapon.Info.DamageInBody / 5, false, rhit.point);
                BullHitCtrlPool.I.Hit(rhit);
            }
            else if (!rhit.collider.CompareTag("AI"))
                BullHitCtrlPool.I.Hit(rhit);
        }
    }

    public void NoRaycastShot(int posKey)
    {
        RaycastHit rhit;
        // Casts from this object's own right axis for up to 100 units and deals no damage;
        // colliders on layer 11 get no hit effect.
        if (Physics.Raycast(TF.position, TF.right + Random.onUnitSphere * sctr, out rhit, 100f))
        {
            if (rhit.collider.gameObject.layer != 11)
            {
                BulhitN bullHit = rhit.collider.gameObject.GetComponent<BulhitN>();
                if (bullHit != null)
                    bullHit.Hit(rhit.point, rhit.normal);
            }
        }
    }

    private void CheckPosition(int posKey)
    {
        // Keys 1 and 2 match the left and right values from
        // EnemyHallwayAnimator.ReturnShootingMode; any other key, including 0, picks the center
        // offset.
        switch (posKey)
        {
            case 1:
                TF.localPosition = leftPos;
                break;
            case 2:
                TF.localPosition = rightPos;
                break;
            default:
                TF.localPosition = centerPos;
                break;
        }
    }
}
