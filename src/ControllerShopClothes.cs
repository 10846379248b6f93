/*
 * Configures the clothes shop: welcome and status texts follow StaticData.RUL, then the shop
 * registers with CtrlGoToBild as CLOTHES_SHOP.
 */
using UnityEngine;

public sealed class ControllerShopClothes : ControllerShop<ShopClothCategory,ShopCloth>
{
	protected override void Init()
	{
		Type = ShopType.CLOTHES;
		WelcomeMessage = StaticData.RUL ? "ВЫ ХОТИТЕ ЗАЙТИ В МАГАЗИН ОДЕЖДЫ?" : "DO YOU WANT TO ENTER CLOTHES SHOP?";
		statusMessage = new[] { StaticData.RUL ? "Недоступно" : "Unavailable", string.Empty, StaticData.RUL ? "Куплено" : "Bought", string.Empty };
		CtrlGoToBild.I.RegistryController(ObjectType.CLOTHES_SHOP, this);
	}

	public ShopCloth SelectModelWeaponByType(ClothesSubTypes subType, ClothKinds type)
	{
		// Both enums are cast to int for SelectItem.
		return SelectItem((int) subType, (int) type);
	}
}
