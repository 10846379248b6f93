/*
 * Applies one-off area damage as soon as the object starts. Every collider within RadiusShake is
 * checked: characters with HealScr lose a share of their current Health and are knocked down, and
 * cars with CrLScrN lose a share of MaxLifes. The camera shakes when the hit object is the one the
 * player controls.
 */
using UnityEngine;

// Damage around
public class ExpDmgScr : MonoBehaviour {

	public float RadiusShake = 30f;
	public float RadiusDamage = 15f;
	public float MinRadiusDamage = 5f;
		
	void Start () {
			
		AddDamage();
	}
	
	public	void AddDamage () {
		
		Vector3 pos = transform.position;
		Collider[] cols = Physics.OverlapSphere(pos, RadiusShake);
		
		// The damage fraction is (RadiusDamage - dist) times this. With the defaults 15 and 5, a
		// hit at 10 units takes 0.5, and anything at 5 or closer takes the full 1.
		float tmpFormula = 1 / (RadiusDamage - MinRadiusDamage);
		
		foreach(Collider col in cols) {
			
			HealScr charHP = col.GetComponent<HealScr>();
			
			if(charHP != null) {
				
				float t_RadiusDamage = Mathf.Clamp(RadiusDamage, 1, float.MaxValue);
				float dist = (col.transform.position - pos).magnitude;
				
				if(dist < t_RadiusDamage) {
					if(dist - MinRadiusDamage < 0) {
						dist = MinRadiusDamage;
					}
					
					charHP.TakeDamage((int)(charHP.Health * (t_RadiusDamage - dist) * tmpFormula), false, null);
					Character character = charHP.GetComponent<Character>();
						if (character)
						{
							character.FallBackAndGetUp();
						}

				}
				
				// This check sits outside the distance test, so the shake fires anywhere within
				// RadiusShake, not only inside RadiusDamage.
				if(charHP.gameObject.transform == PlScrN.CurrentObjectPlayerControl) {
					FreeLookCam.I.ShakeIt(0.4f, 0.2f);
				}
				
			} else {
				
				CrLScrN charCarHP = col.GetComponent<CrLScrN>();
				
				if(charCarHP != null) {
					
					float t_RadiusDamage = Mathf.Clamp(RadiusDamage, 1, float.MaxValue);
					float dist = (col.transform.position - pos).magnitude;
					
					if(dist < t_RadiusDamage) {
						if(dist - MinRadiusDamage < 0) {
							dist = MinRadiusDamage;
						}

						charCarHP.SetDamage(charCarHP.MaxLifes * (t_RadiusDamage - dist) * tmpFormula);
					}
					
					if(charCarHP.gameObject.transform == PlScrN.CurrentObjectPlayerControl) {
						FreeLookCam.I.ShakeIt(0.4f, 0.2f);
					}
				}
			}
		}
	}
}
