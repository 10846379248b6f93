/// <summary>
/// State of a hallway shootout (HWquest): can be started, is being fought, or is cleared.
/// </summary>
public enum HallwayMissionState
{
    AVAILABLE,
    PROCESS,
    COMPLETE
}
