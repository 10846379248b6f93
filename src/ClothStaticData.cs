using System.Collections.Generic;

/// <summary>
/// Kinds of clothes. The value is the item's ID in the catalogue and its key in
/// StaticData.PD.Clothes.
/// </summary>
public enum ClothKinds
{
    Cap,
    CowboyHat,
    Sunglasses,
    HockeyMask,
    SkullMask,
    GasMask,
    Jacket,
    Hoodie,
    BulletproofVest,
    Jeans,
}

/// <summary>
/// Clothes categories of the shop and the home storage; the value is the category's ID.
/// </summary>
public enum ClothesSubTypes
{
    CUSTOM,
    MASKS,
    SPECIAL,
}

/// <summary>
/// Where a piece of clothing is worn; the hero has one item per slot (keys of
/// StaticData.PD.ClothesOnHero).
/// </summary>
public enum ClothesSlotType
{
    HEAD,
    FACE,
    BODY,
    LEGS,
}

/// <summary>
/// The clothes catalogue: every piece with its slot, grouped by category, and the prefab paths: type 0
/// is worn on the hero ("Clothes/OnHero/" + name), type 1 is the shop model ("Clothes/Models/" + name).
/// </summary>
public class ClothStaticData : TemplateStaticData<ClothInfo, ClothData>
{
    public const int HeroPrefab = 0;
    public const int ModelPrefab = 1;
    const string HeroPath = "Clothes/OnHero/";
    const string ModelsPath = "Clothes/Models/";

    protected override void Init(out List<ClothInfo> itemsList, out List<ClothData> categoryList)
    {
        itemsList = new List<ClothInfo>();
        categoryList = new List<ClothData>();

        Add(itemsList, categoryList, ClothesSubTypes.CUSTOM,
            Item(ClothKinds.Cap, ClothesSlotType.HEAD),
            Item(ClothKinds.CowboyHat, ClothesSlotType.HEAD),
            Item(ClothKinds.Sunglasses, ClothesSlotType.FACE),
            Item(ClothKinds.Jacket, ClothesSlotType.BODY),
            Item(ClothKinds.Hoodie, ClothesSlotType.BODY),
            Item(ClothKinds.Jeans, ClothesSlotType.LEGS));
        Add(itemsList, categoryList, ClothesSubTypes.MASKS,
            Item(ClothKinds.HockeyMask, ClothesSlotType.FACE),
            Item(ClothKinds.SkullMask, ClothesSlotType.FACE),
            Item(ClothKinds.GasMask, ClothesSlotType.FACE));
        Add(itemsList, categoryList, ClothesSubTypes.SPECIAL,
            Item(ClothKinds.BulletproofVest, ClothesSlotType.BODY));

        InitPrefabs(HeroPrefab, itemsList, HeroPath, false);
        InitPrefabs(ModelPrefab, itemsList, ModelsPath, false);
    }

    /// <summary>
    /// The stats of a piece of clothing by kind (clothes have none).
    /// </summary>
    public Stats[] ViewStats(ClothKinds kind)
    {
        ClothInfo info = GetInfo((int)kind);
        return GetData(info.Type).ViewStats(info);
    }

    static ClothInfo Item(ClothKinds kind, ClothesSlotType slot)
    {
        return new ClothInfo(slot, (int)kind) { Name = kind.ToString() };
    }

    static void Add(List<ClothInfo> itemsList, List<ClothData> categoryList, ClothesSubTypes subType, params ClothInfo[] items)
    {
        itemsList.AddRange(items);
        categoryList.Add(new ClothData((int)subType, new ClothInfo(ClothesSlotType.BODY), items)
        {
            Name = SubCategoriesNames.GetClothesSubCategoryName(subType, StaticData.RUL)
        });
    }
}
