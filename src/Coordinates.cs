/// <summary>
/// Holds a latitude and longitude as two settable double values.
/// </summary>
public sealed class Coordinates

{
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}
