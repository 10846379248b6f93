/// <summary>
/// How the player's weapon shoots: CUSTOM on the streets, HALLWAY in the cover shootout of the
/// hallway mission.
/// </summary>
public enum WeaponMode
{
    CUSTOM,
    HALLWAY
}
