/// <summary>
/// Section of the home storage.
/// </summary>
public enum HouseElementType {
    CLOTHES,
    WEAPONS
}
