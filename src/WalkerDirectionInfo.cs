/// <summary>
/// Where a pedestrian walks: the lane, the index of the point it heads for, and whether it walks
/// the lane backwards. A value type, so the spawner can fill one scratch copy and hand out copies.
/// </summary>
public struct WalkerDirectionInfo
{
    public LaneController lane;
    public int curPoint;
    public bool inverseDirection;
}
