/// <summary>
/// The vehicle kinds under the name the side missions use: a traffic car is a car.
/// </summary>
public static class TipVehN
{
    public const VechInfN.VechType TRAF = VechInfN.VechType.Car;
}
