/*
 * Weapon shop entry selling ammunition: a money purchase adds AddCountAmmo rounds and lists the
 * weapon in the house.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopWeapon : WeaponModel, IShopModel
{
    public int AddCountAmmo;
    public int PriceMoney;
    public int PriceGems;

    public int GetPrice(CurrencyType Currency)
    {
        return Currency == CurrencyType.Money ? PriceMoney : PriceGems;
    }
    /// <summary>
    /// Example: PriceMoney 200, AddCountAmmo 30 and 500 money leave 300 and add 30 rounds of this
    /// Type.
    /// </summary>
    public bool Buy(CurrencyType Currency)
    {
        if (GetStatus(Currency) == StatusModelShop.CanBuy)
        {
            if (Currency == CurrencyType.Money)
                PlCtrl.I.ControlMoney.Money -= PriceMoney;
            PlCtrl.I.ControlWeapon.AddWeaponAmmo(Type, AddCountAmmo);
            CtrlHouseN.I.Weapons.AddItem(Type);
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Only the Money currency can reach CanBuy; others give NoCanBuyForCurrency.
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
    /// Bought means full ammunition, so the weapon stays buyable until the player's ammo for it is
    /// full.
    /// </summary>
    public bool IsBought()
    {
        return PlCtrl.I.ControlWeapon.IsFullAmmo(Type);
    }

    Model IShopModel.GetModel
    {
        get { return GetModel; }
    }
}
