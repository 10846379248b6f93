/// <summary>
/// Currencies of the shop prices (PriceMoney, PriceGems).
/// </summary>
public enum CurrencyType
{
    Money,
    Gems,
}
