/// <summary>
/// Status of a shop item; the value indexes the shop's status texts.
/// </summary>
public enum StatusModelShop {
    Unavailable,
    CanBuy,
    Bought,
    NoCanBuyForMoney,
    NoCanBuyForCurrency
}
