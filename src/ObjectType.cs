/// <summary>
/// Kind of building that a map entrance leads into.
/// </summary>
public enum ObjectType {
    CARS_SHOP,
    CLOTHES_SHOP,
    WEAPON_SHOP
}
