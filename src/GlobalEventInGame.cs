using System;

/// <summary>
/// Game-wide events of the player's life. They are never null, so they can be raised without a
/// check; SetDefault drops every subscriber (the level is being unloaded).
/// </summary>
public static class GlobalEventInGame
{
    public static Action PlayerIsDeath = delegate { };
    public static Action PlayerRespawn = delegate { };

    public static void SetDefault()
    {
        PlayerIsDeath = delegate { };
        PlayerRespawn = delegate { };
    }
}
