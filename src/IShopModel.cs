/// <summary>
/// An item for sale: its price and status in a currency, and buying it.
/// </summary>
public interface IShopModel {
    Model GetModel { get; }
    int GetPrice(CurrencyType Currency);
    StatusModelShop GetStatus(CurrencyType Currency);
    bool Buy(CurrencyType Currency);
}
