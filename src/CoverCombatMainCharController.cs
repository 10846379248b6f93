/*
 * Drives the player's cover-combat animations by setting Animator bools for firing, left or right
 * cover and reloading, and crouch flags on ThirdPersonCharacter. FireCycle reads the cover bools
 * back to choose the shot index passed to the gun. Start caches both components and subscribes
 * Death to HealScr.OnDeath, so the other calls depend on it having run. Damage raises a blood
 * overlay's alpha, which then fades through repeated Invoke calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoverCombatMainCharController : CheatKostilForAnimatorLoop
{
	#region Components
	
	private Animator playerAnim;
	private ThirdPersonCharacter playerTPCharControl;
	#endregion
	public Transform targetPos;

	public GunfireScrN gun;

	public Image screenBlood;

	public AudioClip Reload;

	private void Start()
	{
		playerAnim = GetComponent<Animator>();
		playerTPCharControl = GetComponent<ThirdPersonCharacter>();
		GetComponent<HealScr>().OnDeath += Death;
	}

	public void Death(GameObject whatever)
	{
		playerAnim.SetTrigger(AnimatorHashes.t_FallGround);
	}

	public void SetNormalState()
	{
		StopShooting();
		NoCover();
	}

	public void StartShooting()
	{
		playerAnim.SetBool("fire", true);
	}

	public void StopShooting()
	{
		playerAnim.SetBool("fire", false);
	}

	public void SetCoverRight()
	{
		playerAnim.SetBool("CoverR", true);
	}

	public void SetCoverLeft()
	{
		playerAnim.SetBool("CoverL", true);
	}

	public void NoCover()
	{
		playerAnim.SetBool("CoverR", false);
		playerAnim.SetBool("CoverL", false);
		playerTPCharControl.IsCrouch = false;
	}

	public void FireCycle()
	{
		if (playerAnim.GetBool("CoverL"))
		{
			gun.FireShot(1, true);
		}
		else if (playerAnim.GetBool("CoverR"))
		{
			gun.FireShot(2, true);
		}
		else
		{
			gun.FireShot(0, true);
		}
	}

	public void StartReload()
	{
		// Clearing fire first keeps the fire and reload bools from being true together.
		StopShooting();
		playerAnim.SetBool("reload", true);
		if (Reload != null)
		{
			AudioController.PlaySoundAtPosition(Reload, playerAnim.transform.position, 1, 1f, -1f);
		}
	}

	public void ReloadComplete()
	{
		gun.currentAmmo = gun.clipSize;
		playerAnim.SetBool("reload", false);
	}

	public bool IsReloading()
	{
		return playerAnim.GetBool("reload");
	}

	public void StartCrouching()
	{
		playerTPCharControl.IsCrouch = true;
	}

	public void StopCrouching()
	{
		playerTPCharControl.IsCrouch = false;
	}

	public void OnPlayerDamage(int amount)
	{
		// A first hit jumps straight to 0.7 alpha, and later hits add 0.1 each, so 0.65 becomes
		// 0.75.
		if (screenBlood.color.a <= 0f)
		{
			Color color = screenBlood.color;
			color = new Color(color.r, color.g, color.b, 0.7f);
			screenBlood.color = color;
		}
		else
		{
			Color color = screenBlood.color;
			color = new Color(color.r, color.g, color.b, color.a + 0.1f);
			screenBlood.color = color;
		}

		Invoke("ScreenBloodFade", 0.1f);
	}

	private void ScreenBloodFade()
	{
		// At 0.01 per 0.1 s, a 0.7 overlay clears in about 7 seconds, and the last step sets alpha
		// to exactly 0 rather than going negative.
		if (screenBlood.color.a - 0.01f > 0f)
		{
			Color color = screenBlood.color;
			color = new Color(color.r, color.g, color.b, color.a - 0.01f);
			screenBlood.color = color;
			Invoke("ScreenBloodFade", 0.1f);
		}
		else
		{
			Color color = screenBlood.color;
			color = new Color(color.r, color.g, color.b, 0f);
			screenBlood.color = color;
		}
	}
}
