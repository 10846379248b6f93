/*
 * Configures the weapon shop like the other shops, but its third status text reads Limit rather
 * than Bought; it registers as WEAPON_SHOP.
 */
using UnityEngine;
 
public sealed class ControllerShopWeapons : ControllerShop<ShopWeaponCategory, ShopWeapon>
{
	protected override void Init()
	{
		Type = ShopType.WEAPONS;
		WelcomeMessage = StaticData.RUL ? "ВЫ ХОТИТЕ ЗАЙТИ В ОРУЖЕЙНУЮ?" : "DO YOU WANT TO ENTER WEAPON SHOP?";
		statusMessage = new[] { StaticData.RUL ? "Недоступно" : "Unavailable", string.Empty, StaticData.RUL ? "Лимит" : "Limit", string.Empty };
		CtrlGoToBild.I.RegistryController(ObjectType.WEAPON_SHOP, this);
	}

	public ShopWeapon SelectModelWeaponByType(WeaponsSubTypes subType, WeaponsKinds type)
	{
        // Both enums are cast to int for SelectItem.
        return SelectItem((int)subType, (int)type);
	}
}
