/*
 * The clothes section of the home storage: bought clothes are kept in one category per clothes
 * subtype, made when the first cloth of that subtype comes in.
 */
using UnityEngine;

public sealed class ControllerHouseClothes : ControllerHouseElement<HouseClothCategory, HouseCloth>
{
	private void Awake()
	{
		HouseType = HouseElementType.CLOTHES;
		Name = StaticData.RUL ? "ОДЕЖДА" : "CLOTHES";
		statusMessage = new[] { StaticData.RUL ? "Недоступно" : "Unavailable", string.Empty, StaticData.RUL ? "Надето" : "Dressed" };
	}

	/// <summary>
	/// Puts the cloth into the category of its subtype; a cloth already kept is not added twice.
	/// </summary>
	public void AddItem(ClothKinds type)
	{
		int subType = StaticDataObjects.Clothes.GetInfo((int) type).Type;
		HouseClothCategory category = null;
		for (int i = categories.Count - 1; i >= 0; i--)
		{
			if (categories[i].ID == subType)
			{
				category = categories[i];
				break;
			}
		}
		if (category == null)
		{
			category = new HouseClothCategory((ClothesSubTypes) subType);
			categories.Add(category);
		}
		category.Additem(type);
		CheckAvailable();
	}
}
