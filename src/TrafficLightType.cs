/// <summary>
/// A traffic light's phase; its number is what the light's shader gets.
/// </summary>
public enum TrafficLightType
{
    Green,
    Yellow,
    Red,
    NoLights,
}
