/// <summary>
/// Turns weapon, car and clothes subcategory values into upper-case Russian or English labels,
/// chosen by isRussian; values not listed give an empty string.
/// </summary>
public class SubCategoriesNames
{
    /// <summary>
    /// Five weapon subtypes have labels; SNIPER_RIFLES becomes SNIPER RIFLES in English.
    /// </summary>
    public static string GetWeaponSubCategoryName(WeaponsSubTypes subType, bool isRussian)
    {
        switch (subType)
        {
            case WeaponsSubTypes.PISTOLS:
                return isRussian ? "ПИСТОЛЕТЫ" : "PISTOLS";
            case WeaponsSubTypes.SHOTGUNS:
                return isRussian?"ДРОБОВИКИ": "SHOTGUNS";
            case WeaponsSubTypes.RIFLES:
                return isRussian ? "ВИНТОВКИ" : "RIFLES";
            case WeaponsSubTypes.SNIPER_RIFLES:
                return isRussian ? "СНАЙПЕРКИ" : "SNIPER RIFLES";
            case WeaponsSubTypes.GRENADES:
                return isRussian ? "ВЗРЫВ.УСТР-ВА" : "GRENADES";
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// CUSTOM is shown as DEFAULT in English, and SPECIAL as SPECIALS.
    /// </summary>
    public static string GetCarsSubCategoryName(CategoryCar subType, bool isRussian)
    {
        switch (subType)
        {
            case CategoryCar.CUSTOM: return isRussian ? "ОБЫЧНЫЕ" : "DEFAULT";
            case CategoryCar.SPORTCARS: return isRussian ? "СПОРТКАРЫ" : "SPORTCARS";
            case CategoryCar.UNIQUE: return isRussian ? "УНИКАЛЬНЫЕ" : "UNIQUE";
            case CategoryCar.MILITARY: return isRussian ? "ВОЕННЫЕ" : "MILITARY";
            case CategoryCar.SPECIAL: return isRussian ? "СПЕЦ.ТРАНСПОРТ" : "SPECIALS";
            default: return string.Empty;
        }
    }
    /// <summary>
    /// Only MASKS, CUSTOM and SPECIAL have labels; CUSTOM reads DEFAULT in English, as for cars.
    /// </summary>
    public static string GetClothesSubCategoryName(ClothesSubTypes subType, bool isRussian)
    {
        switch (subType)
        {
            case ClothesSubTypes.MASKS: return isRussian ? "МАСКИ" : "MASKS";
            case ClothesSubTypes.CUSTOM: return isRussian ? "ОБЫЧНЫЕ" : "DEFAULT";
            case ClothesSubTypes.SPECIAL: return isRussian ? "СПЕЦ.ОДЕЖДА" : "SPECIAL";
            default: return string.Empty;
        }
    }
}
