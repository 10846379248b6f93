/*
 * Clothing shop entry: a money purchase adds the item to the wardrobe, puts it on straight away
 * and lists it in the house's clothes.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopCloth : ClothModel, IShopModel
{
    public int PriceMoney;
    public int PriceGems;

    public int GetPrice(CurrencyType Currency)
    {
        return Currency == CurrencyType.Money ? PriceMoney : PriceGems;
    }
    /// <summary>
    /// Example: PriceMoney 300 with 1000 money leaves 700, then the item is owned and worn in its
    /// slot.
    /// </summary>
    public bool Buy(CurrencyType Currency)
    {
        if (GetStatus(Currency) == StatusModelShop.CanBuy)
        {
            if (Currency == CurrencyType.Money)
                PlCtrl.I.ControlMoney.Money -= PriceMoney;
            ClCtrlN.I.AddClothesAndSetInSlot(Type);
            CtrlHouseN.I.Clothes.AddItem(Type);
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Gems and other currencies never reach CanBuy, only NoCanBuyForCurrency.
    /// </summary>
    public StatusModelShop GetStatus(CurrencyType Currency)
    {
        if (Available == 0)
            return StatusModelShop.Unavailable;
        else if (IsBought())
            return StatusModelShop.Bought;
        else
            if (Currency == CurrencyType.Money)
                return PlCtrl.I.ControlMoney.Money >= PriceMoney ? StatusModelShop.CanBuy : StatusModelShop.NoCanBuyForMoney;
            else
                return StatusModelShop.NoCanBuyForCurrency;
    }
    /// <summary>
    /// Uses the ownership flag from ClCtrlN, so an owned item reports Bought and cannot be bought
    /// again.
    /// </summary>
    public bool IsBought()
    {
        return ClCtrlN.I.GetClothStatus(Type);
    }

    Model IShopModel.GetModel
    {
        get { return GetModel; }
    }
}
