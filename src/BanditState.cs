/// <summary>
/// States of a bandit's behaviour (BandCtrlScrN), driven once a second by its state machine.
/// </summary>
public enum BanditState
{
    Idle,
    Walking,
    Moving,
    Attack,
    MovingAway,
    Runaway,
    WalkingHome,
    FallBack
}
