/*
 * The weapons section of the home storage: bought weapons are kept in one category per weapon
 * subtype, made when the first weapon of that subtype comes in.
 */
using UnityEngine;

public sealed class ControllerHouseWeapons : ControllerHouseElement<HouseWeaponCategory, HouseWeapon>
{
	private void Awake()
	{
		HouseType = HouseElementType.WEAPONS;
		Name = StaticData.RUL ? "ОРУЖИЕ" : "WEAPONS";
		statusMessage = new[] { StaticData.RUL ? "Недоступно" : "Unavailable", string.Empty, StaticData.RUL ? "В руках" : "In use" };
	}

	/// <summary>
	/// Puts the weapon into the category of its subtype; a weapon already kept is not added twice.
	/// </summary>
	public void AddItem(WeaponsKinds type)
	{
		int subType = StaticDataObjects.Weapons.GetInfo((int) type).Type;
		HouseWeaponCategory category = null;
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
			category = new HouseWeaponCategory((WeaponsSubTypes) subType);
			categories.Add(category);
		}
		category.Additem(type);
		CheckAvailable();
	}
}
