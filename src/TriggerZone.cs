using System;
using UnityEngine;

/// <summary>
/// A trigger that raises Enter when the player, on foot or in the car being driven, comes in.
/// </summary>
public class TriggerZone : TriggerElement
{
    public event Action Enter;

    public TriggerZone()
    {
        Conditions = ConditionsEnterPlayerOrPlayerCar;
    }

    /// <summary>
    /// True for the player's character and for the object the player controls (the car being
    /// driven).
    /// </summary>
    public static bool ConditionsEnterPlayerOrPlayerCar(GameObject sender)
    {
        CharAbout player = PlScrN.Info;
        return player != null && sender == player.GO || sender.transform == PlScrN.CurrentObjectPlayerControl;
    }

    protected override void EnterToTrigger(GameObject sender)
    {
        if (Enter != null)
            Enter();
    }
}
