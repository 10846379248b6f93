/// <summary>
/// What a hallway enemy (HWenemy) is doing at its cover.
/// </summary>
public enum ActionState
{
    HIDE,
    STICK_OUT,
    SHOOTING,
    RELOAD_GUN
}
