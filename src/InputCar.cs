/// <summary>
/// One frame of drive input that the traffic AI hands to the car's controller.
/// </summary>
public class InputCar
{
    public float throttle;
    public float brake;
    public float steer;
    /// <summary>The car lies on its roof, so its wheels can't drive it.</summary>
    public bool isUpDown;
}
