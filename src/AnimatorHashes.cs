/*
 * Hashes each animator parameter name once, on first use of the class, so animator calls can pass
 * an int instead of a string.
 */
using UnityEngine;

/// <summary>
/// Ids of the animator parameters: b_ bool, f_ float, t_ trigger.
/// </summary>
public static class AnimatorHashes
{
    public static readonly int b_Center = Animator.StringToHash("Center");
    public static readonly int b_CoverL = Animator.StringToHash("CoverL");
    public static readonly int b_CoverR = Animator.StringToHash("CoverR");
    public static readonly int b_Crouch = Animator.StringToHash("Crouch");
    /// <summary>
    /// The hash is case-sensitive, so these lowercase names, fire and reload below, must match the
    /// controller's parameters exactly.
    /// </summary>
    public static readonly int b_Fire = Animator.StringToHash("fire");
    public static readonly int b_MachineGunMode = Animator.StringToHash("MachineGunMode");
    public static readonly int b_OnGround = Animator.StringToHash("OnGround");
    public static readonly int b_Reload = Animator.StringToHash("reload");
    public static readonly int f_Forward = Animator.StringToHash("Forward");
    /// <summary>
    /// Hashes the parameter GunHold, not a name taken from this field.
    /// </summary>
    public static readonly int f_WeaponChoose = Animator.StringToHash("GunHold");
    public static readonly int t_FallGround = Animator.StringToHash("FallGround");
}
