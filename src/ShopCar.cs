/*
 * Car shop entry that prices a car in money or gems, reports whether it can be bought, and
 * completes purchases through ControllerShopCars.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopCar : CarModel, IShopModel
{
    public int PriceMoney;
    public int PriceGems;

    public int GetPrice(CurrencyType Currency)
    {
        return Currency == CurrencyType.Money ? PriceMoney : PriceGems;
    }
    /// <summary>
    /// Only a CanBuy status proceeds; money is deducted here and the result of
    /// ControllerShopCars.I.Buy is returned. Example: price 500 with 800 money leaves 300.
    /// </summary>
    public bool Buy(CurrencyType Currency)
    {
        if (GetStatus(Currency) == StatusModelShop.CanBuy)
        {
            if (Currency == CurrencyType.Money)
                PlCtrl.I.ControlMoney.Money -= PriceMoney;
            return ControllerShopCars.I.Buy(1, Type);
        }
        else
            return false;
    }
    /// <summary>
    /// Only the Money currency can reach CanBuy; any other currency yields NoCanBuyForCurrency.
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
    /// Returns false in every case, so a car never reports Bought.
    /// </summary>
    public bool IsBought()
    {
        return false;
    }

    Model IShopModel.GetModel
    {
        get { return GetModel; }
    }
}
