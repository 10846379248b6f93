/*
 * Fires hitscan shots. FireShot needs ammo and a non-positive gunTimer, then moves the gun to one
 * of three fixed local offsets, emits muzzle particles, casts a spread ray and spends one round.
 * Real shots damage HealScr owners by layer or trigger a BulhitN impact. Other shots only trigger
 * impacts. Start fills the clip and registers the AudioSource with AudioController.
 */
using UnityEngine;

public class GunfireScrN : MonoBehaviour {

	public int currentAmmo;
	public float accuracy = 0.05f;
	public int shotDamage = 15;
	public int clipSize = 20;

	private float gunTimer;
	private ParticleSystem muzzleFlash;
	private AudioSource shotSound;

	/// <summary>
	/// Chosen by position key: 1 is left, 2 is right, and any other value is center.
	/// </summary>
	private static Vector3 leftPos = new Vector3(-0.35f, 1.5f, 1.16f);
	private static Vector3 centerPos = new Vector3(0.09f, 1.5f, 1.15f);
	private static Vector3 rightPos = new Vector3(0.4f, 1.5f, 1.5f);

	void Start () {
		muzzleFlash = GetComponentInChildren<ParticleSystem>();
		shotSound = GetComponent<AudioSource>();
		AudioController.RegisterSource(shotSound, false);
		currentAmmo = clipSize;
	}

	public void FireShot(int position, bool realShot = true){
		if (gunTimer <= 0 && currentAmmo > 0){
			if (realShot){
				RaycastShot(position);
			}else{
				NoRaycastShot(position);
			}
			// One round is spent on either path, so after clipSize calls further shots do nothing
			// until currentAmmo is refilled.
			currentAmmo--;
			if (shotSound != null){
				shotSound.PlayOneShot(shotSound.clip);
			}
		}
	}

	public void RaycastShot(int posKey){
		if (posKey == 1){
			transform.localPosition = leftPos;
		}else if (posKey == 2){
			transform.localPosition = rightPos;
		}else{
			transform.localPosition = centerPos;
		}
		if (muzzleFlash != null){
			ParticleSystem[] parts = muzzleFlash.gameObject.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem part in parts){
				part.Emit(1);
				part.Stop();
			}
		}
		RaycastHit hit;
		// Inverted below so that the ray ignores only layer 11.
		int layerMask = 1 << 11;
		// Adds a random offset up to accuracy long to the unit right axis. At 0.05 the aim tilts
		// by at most about 3 degrees, over 100 units of range.
		if (Physics.Raycast (transform.position, transform.right + Random.onUnitSphere * accuracy, out hit, 100f, ~layerMask)){
			GameObject tempObj = hit.collider.gameObject;
			HealScr healObj = tempObj.GetComponentInParent<HealScr>();
			if (tempObj.layer == 29){
				if (healObj != null){
					// Damage lands only if it leaves HP above zero: HP 20 takes 15, but HP 15
					// takes 0.
					healObj.TakeDamage(healObj.HP - shotDamage > 0 ? shotDamage : 0, false, hit.point);
				}
			}else if (tempObj.layer == 10){
				if (healObj != null){
					healObj.TakeDamage(shotDamage, false, hit.point);
				}
			}else{
				BulhitN bulHit = tempObj.GetComponent<BulhitN>();
				if (bulHit != null){
					bulHit.Hit(hit.point, hit.normal);
				}
			}
		}
	}

	public void NoRaycastShot(int posKey){
		if (posKey == 1){
			transform.localPosition = leftPos;
		}else if (posKey == 2){
			transform.localPosition = rightPos;
		}else{
			transform.localPosition = centerPos;
		}
		ParticleSystem[] parts = muzzleFlash.gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem part in parts){
			part.Emit(1);
		}
		RaycastHit hit;
		// This ray has no mask, so hits on layer 11 end in the empty branch with no impact.
		if (Physics.Raycast (transform.position, transform.right + Random.onUnitSphere * accuracy, out hit, 100f)){
			if (hit.collider.gameObject.layer == 11){
			
			}else if (hit.collider.gameObject.GetComponent<BulhitN>() != null){
				hit.collider.gameObject.GetComponent<BulhitN>().Hit(hit.point, hit.normal);
			}
		}
	}
}
