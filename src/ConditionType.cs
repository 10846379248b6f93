/// <summary>
/// The conditions that CondContrlScr.GetCondition turns into predicates.
/// </summary>
public enum ConditionType
{
    MONEY,
    GUN_AVAILABLE,
    HAS_GUN_AND_AMMO,
    CURRENT_NUMBER_MISSION_COMPLETE,
    ALL_MISSIONS_COMPLETE,
    ZERO_MISSIONS_COMPLETE,
    MISSION_COMPLETE
}
