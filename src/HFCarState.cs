/// <summary>
/// The vehicle kinds under the name the checkpoint mission uses: a car the player can take is a
/// car.
/// </summary>
public static class HFCarState
{
    public const VechInfN.VechType Player = VechInfN.VechType.Car;
}
