using System;

/// <summary>
/// A shop as its window shows it: the welcome text, the items for sale and the text for each
/// item status.
/// </summary>
public interface IStore {
    String WelcomeMessage { get; }
    IShopModel GetShopModel(Int32 category, Int32 id);
    String StatusMessage(StatusModelShop status);
}
