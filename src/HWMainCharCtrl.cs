/*
 * Drives the player's Animator parameters and crouch flag while the player uses cover. References
 * come from PlScrN.Info in Start, so a call made before Start finds them unset. SetCoverType picks
 * the cover pose, and StartShooting and StopShooting toggle b_Fire. Reload calls set crouching
 * from the stored cover type. Each change that touches the animator also rewrites f_WeaponChoose,
 * so the animator matches the current weapon.
 */
using UnityEngine;

// данный компонент управляет поведением основного персонажа в укрытиях
public class HWMainCharCtrl : CheatKostilForAnimatorLoop     
{
    // ссылки на компоненты
    private WeapScrN playerWeapon;
    private Animator playerAnim;
    private ThirdPersonCharacter playerTPCharControl;
    // простые кэш-переменные
    private bool isShooting = false;
    private bool isCrouch = false;
    private bool isRotation = false;
    private CoverType currentCoverType;

    // события цикла стрельбы
    public event System.Action OnStartShootingAnimation;
    public event System.Action OnEndShootingAnimation;

    void Start()
    {
        playerAnim = PlScrN.Info.Anim;
        playerWeapon = PlScrN.Info.WeaponControl;
        playerTPCharControl = PlScrN.Info.MoveControl;
    }

    void OnEnable ()
    {
    }

    void OnDisable ()
    {
    }

    public void SetNormalState()
    {
        StopShooting();
        NoCover();
    }

    // надо для синхронизации аним при переключении на этот класс
    public void Shooooooting(bool state)
    {
        if (state)
            StartShooting();
        else
            StopShooting();
    }

    public void StartShooting()
    {
        ShootingAnimation(true);
    }

	public void StopShooting()
    {
        // This path raises OnEndShootingAnimation, unlike the direct stop done in StartReload.
        ShootingAnimation(false);
        if (OnEndShootingAnimation != null)
            OnEndShootingAnimation();
    }

    // магия + селектор корректных анимаций
    public void SetCoverType(CoverType type)
    {
        // резервирую, мало-ли понадобится ждя корректного выхода из укрытия
        currentCoverType = type;
        Begin();

        // TALL_B clears all cover flags and also stops shooting, which raises
        // OnEndShootingAnimation. LOW only sets b_Center and crouch, leaving b_CoverL and b_CoverR
        // as they were.
        switch (type)
        {
            case CoverType.TALL_L:
                SetCoverLeft();
                break;

            case CoverType.TALL_R:
                SetCoverRight();
                break;

            case CoverType.TALL_B:
                SetNormalState();
                break;

            case CoverType.LOW:
                playerAnim.SetBool(AnimatorHashes.b_Center, true);
                playerTPCharControl.IsCrouch = true;
                break;

        }
    }

    public void SetCoverRight()
    {
        // The weapon type enum is offset by 2, so a CurrentTypeWeapon of value 3 gives 1.0.
        playerAnim.SetFloat(AnimatorHashes.f_WeaponChoose, (int)playerWeapon.CurrentTypeWeapon - 2);
        // The left and right setters clear the other flags, so they leave exactly one of b_CoverL,
        // b_CoverR and b_Center set.
        playerAnim.SetBool(AnimatorHashes.b_CoverR, true);
        playerAnim.SetBool(AnimatorHashes.b_CoverL, false);
        playerAnim.SetBool(AnimatorHashes.b_Center, false);
        playerTPCharControl.IsCrouch = false;
    }

    public void SetCoverLeft()
    {
        playerAnim.SetFloat(AnimatorHashes.f_WeaponChoose, (int)playerWeapon.CurrentTypeWeapon - 2);
        playerAnim.SetBool(AnimatorHashes.b_Center, false);
        playerAnim.SetBool(AnimatorHashes.b_CoverR, false);
        playerAnim.SetBool(AnimatorHashes.b_CoverL, true);
        playerTPCharControl.IsCrouch = false;
    }

    public void NoCover()
    {
        playerAnim.SetFloat(AnimatorHashes.f_WeaponChoose, (int)playerWeapon.CurrentTypeWeapon - 2);
        playerAnim.SetBool(AnimatorHashes.b_CoverR, false);
        playerAnim.SetBool(AnimatorHashes.b_CoverL, false);
        playerAnim.SetBool(AnimatorHashes.b_Center, false);

        playerTPCharControl.IsCrouch = false;
    }

    public void StartReload ()
    {
        // Stops the fire animation directly, so OnEndShootingAnimation is not raised here.
        if (isShooting)
            ShootingAnimation(false);
        ReloadAnimation(true);
    }

    public void ReloadComplete ()
    {
        ReloadAnimation(false);
    }

    private void GunChanged()
    {
		playerAnim.SetFloat(AnimatorHashes.f_WeaponChoose, (int)playerWeapon.CurrentTypeWeapon - 2);
    }

    private void ShootingAnimation(bool isShoot)
    {
        isShooting = isShoot;
        // Firing stands the character up; stopping returns it to a crouch only when the stored
        // cover is LOW.
        if (isShoot)
            playerTPCharControl.IsCrouch = false;
        else
        {
            isCrouch = currentCoverType == CoverType.LOW;
            playerTPCharControl.IsCrouch = isCrouch;
        }

        playerAnim.SetFloat(AnimatorHashes.f_WeaponChoose, (int)playerWeapon.CurrentTypeWeapon - 2);
        playerAnim.SetBool(AnimatorHashes.b_Fire, isShoot);
    }

    private void ReloadAnimation(bool isReload)
    {
        // Crouch follows the stored cover type at both the start and the end of a reload.
        isCrouch = currentCoverType == CoverType.LOW;
        playerTPCharControl.IsCrouch = isCrouch;
    }
}
