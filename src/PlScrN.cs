using System;
using UnityEngine;

/// <summary>
/// Where the rest of the game finds the player: Info is the player's character, and
/// CurrentObjectPlayerControl the object the player controls now (the character, the car being
/// driven, or a cutscene camera).
/// </summary>
public static class PlScrN
{
    /// <summary>
    /// Raised whenever the controlled object is set: true when it is the player's own character.
    /// </summary>
    public static event Action<bool> Active;

    private static Transform currentObject;

    public static CharAbout Info
    {
        get
        {
            PlCtrl player = PlCtrl.I != null ? PlCtrl.I : UnityEngine.Object.FindObjectOfType<PlCtrl>();
            return player != null ? player.PlayerTarget : null;
        }
    }

    /// <summary>
    /// The player's character until something else is set, and again once that object is gone.
    /// </summary>
    public static Transform CurrentObjectPlayerControl
    {
        get
        {
            if (currentObject == null)
            {
                CharAbout info = Info;
                return info != null ? info.TF : null;
            }
            return currentObject;
        }
        set
        {
            currentObject = value;
            CharAbout info = Info;
            if (Active != null)
                Active(info != null && value == info.TF);
        }
    }
}
