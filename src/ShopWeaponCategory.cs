/*
 * Weapon category that takes ID and Name from the static weapon data for Category, then
 * initialises its models from last to first.
 */
using System;

[Serializable]
public class ShopWeaponCategory : TemplateCategory<ShopWeapon>
{
	public WeaponsSubTypes Category;
    public override void Init()
    {
        IdentifierClass d = StaticDataObjects.Weapons.GetData((int)Category);
        ID = d.ID;
        Name = d.Name;
        for (int i = Models.Count - 1; i >= 0; i--)
            Models[i].Init();
    }
}
