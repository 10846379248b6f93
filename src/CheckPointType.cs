/// <summary>
/// Kind of a checkpoint (CheckPoint.type): a point on the ground (StationaryPoint).
/// </summary>
public enum CheckPointType
{
    Stationary
}
