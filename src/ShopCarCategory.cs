/*
 * Car category that copies its ID and Name from the static car data for Category and initialises
 * each model, last to first.
 */
using System;

[Serializable]
public class ShopCarCategory : TemplateCategory<ShopCar>
{
    public CategoryCar Category;
    public override void Init()
    {
        IdentifierClass d = StaticDataObjects.Cars.GetData((int)Category);
        ID = d.ID;
        Name = d.Name;
        for (int i = Models.Count - 1; i >= 0; i--)
            Models[i].Init();
    }
}
