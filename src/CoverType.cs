/// <summary>
/// Kind of a cover point: none, low (crouch behind it), tall with a free left or right side, or
/// tall on both sides.
/// </summary>
public enum CoverType
{
    NONE,
    LOW,
    TALL_L,
    TALL_R,
    TALL_B
}
