/// <summary>
/// What a car's controller hands back to the traffic AI; the AI keeps one ready for its
/// GetOutputCar callback.
/// </summary>
public class OutputCar
{
}
