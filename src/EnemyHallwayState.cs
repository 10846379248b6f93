/// <summary>
/// Life state of a hallway enemy (HWenemy).
/// </summary>
public enum EnemyHallwayState
{
    PREPARE,
    ACTIVE,
    DEAD
}
