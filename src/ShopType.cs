/// <summary>
/// Kind of shop; the value indexes SpriteData.Shops.
/// </summary>
public enum ShopType {
    CARS,
    CLOTHES,
    WEAPONS
}
