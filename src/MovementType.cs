/// <summary>
/// How a character moves: stands, walks or runs.
/// </summary>
public enum MovementType
{
    Idle,
    Walk,
    Run
}
