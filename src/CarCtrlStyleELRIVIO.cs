using UnityEngine;

/// <summary>
/// The car's drive controller as the player's controls feed it: gas runs from -1 to 1 and, at a
/// standstill, the gear follows it, so holding back stops the car and then drives it backwards.
/// While the traffic AI drives the car it works as CarCtrlStyleTGA.
/// </summary>
public class CarCtrlStyleELRIVIO : CarCtrlStyleTGA
{
    /// <summary>
    /// Below this speed the gear may change.
    /// </summary>
    const float ShiftSpeed = 0.5f;

    protected override float Throttle(float forwardSpeed)
    {
        if (AIController)
            return base.Throttle(forwardSpeed);

        if (Mathf.Abs(forwardSpeed) < ShiftSpeed)
        {
            if (!reverseGear && gasInput < 0f) reverseGear = true;
            else if (reverseGear && gasInput > 0f) reverseGear = false;
        }
        return Mathf.Clamp01(reverseGear ? -gasInput : gasInput);
    }
}
