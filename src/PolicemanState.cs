/// <summary>
/// States of a policeman's behaviour (CopNPC), driven once a second by its state machine.
/// </summary>
public enum PolicemanState
{
    Idle,
    Patrol,
    Moving,
    RunToTarget,
    Attack,
    Search,
    FallBack
}
