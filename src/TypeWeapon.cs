/// <summary>
/// Named weapon slots that the targeting compares with the current weapon slot (WeaponsSubTypes).
/// </summary>
public static class TypeWeapon
{
    //no weapon: bare hands
    public const WeaponsSubTypes NoGun = WeaponsSubTypes.Hands;
}
