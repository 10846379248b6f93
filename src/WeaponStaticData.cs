using System.Collections.Generic;

/// <summary>
/// Kinds of weapons. The value is the weapon's ID in the catalogue and its index in
/// StaticData.PD.CountAmmoWeapons.
/// </summary>
public enum WeaponsKinds
{
    Fists,
    Bat,
    DefaultPistol,
    HeavyPistol,
    Shotgun,
    RifleM16,
    RifleAK,
    SniperRifle,
    Grenade,
}

/// <summary>
/// Weapon categories (one per weapon slot). The value is the category's ID in the catalogue and the
/// id of its button in the weapon choice panels. Hands is the same slot as FISTS: bare hands.
/// </summary>
public enum WeaponsSubTypes
{
    FISTS,
    MELEE,
    PISTOLS,
    RIFLES,
    SHOTGUNS,
    SNIPER_RIFLES,
    GRENADES,
    Hands = FISTS,
}

/// <summary>
/// The weapon catalogue: every weapon with its stats, grouped by category, and the paths of the shop
/// models (prefab type 1: "Weapons/Models/" + name).
/// </summary>
public class WeaponStaticData : TemplateStaticData<WeaponInfo, WeaponData>
{
    public const int ModelPrefab = 1;
    const string ModelsPath = "Weapons/Models/";

    protected override void Init(out List<WeaponInfo> itemsList, out List<WeaponData> categoryList)
    {
        bool ru = StaticData.RUL;
        WeaponData.StatsName = ru ? new[] { "УРОН", "ДАЛЬНОСТЬ", "МАГАЗИН" } : new[] { "DAMAGE", "RANGE", "CLIP" };

        itemsList = new List<WeaponInfo>();
        categoryList = new List<WeaponData>();

        //clip, all ammo, damage to objects, damage to bodies, reload, between shots, range
        Add(itemsList, categoryList, WeaponsSubTypes.FISTS, "КУЛАКИ", "FISTS",
            Item(WeaponsKinds.Fists, 0, 0, 5, 10, 0f, 0.5f, 1.5f));
        Add(itemsList, categoryList, WeaponsSubTypes.MELEE, "ХОЛОДНОЕ", "MELEE",
            Item(WeaponsKinds.Bat, 0, 0, 10, 20, 0f, 0.7f, 2f));
        Add(itemsList, categoryList, WeaponsSubTypes.PISTOLS, null, null,
            Item(WeaponsKinds.DefaultPistol, 12, 120, 10, 20, 1.2f, 0.3f, 40f),
            Item(WeaponsKinds.HeavyPistol, 7, 70, 20, 40, 1.5f, 0.5f, 50f));
        Add(itemsList, categoryList, WeaponsSubTypes.RIFLES, null, null,
            Item(WeaponsKinds.RifleM16, 30, 300, 15, 25, 2f, 0.1f, 80f),
            Item(WeaponsKinds.RifleAK, 30, 300, 18, 30, 2.2f, 0.12f, 70f));
        Add(itemsList, categoryList, WeaponsSubTypes.SHOTGUNS, null, null,
            Item(WeaponsKinds.Shotgun, 8, 64, 40, 60, 2.5f, 0.8f, 25f));
        Add(itemsList, categoryList, WeaponsSubTypes.SNIPER_RIFLES, null, null,
            Item(WeaponsKinds.SniperRifle, 5, 40, 50, 100, 3f, 1.5f, 200f));
        Add(itemsList, categoryList, WeaponsSubTypes.GRENADES, null, null,
            Item(WeaponsKinds.Grenade, 1, 10, 100, 100, 1f, 1f, 30f));

        InitPrefabs(ModelPrefab, itemsList, ModelsPath, false);
    }

    /// <summary>
    /// The stats of a weapon kind, against the best in its category.
    /// </summary>
    public Stats[] ViewStats(WeaponsKinds kind)
    {
        WeaponInfo info = GetInfo((int)kind);
        return GetData(info.Type).ViewStats(info);
    }

    static WeaponInfo Item(WeaponsKinds kind, int cage, int ammo, int dmgO, int dmgB, float reload, float time, float dist)
    {
        return new WeaponInfo(cage, ammo, dmgO, dmgB, reload, time, dist) { ID = (int)kind, Name = kind.ToString() };
    }

    /// <summary>
    /// Adds a category with its items; its name is the shop tab's caption unless given, and its
    /// MaxStats hold the best value of each stat among its items.
    /// </summary>
    static void Add(List<WeaponInfo> itemsList, List<WeaponData> categoryList, WeaponsSubTypes subType, string nameRu, string nameEn, params WeaponInfo[] items)
    {
        var max = new WeaponInfo(0, 0, 0, 0, 0f, 0f, 0f);
        for (int i = 0; i < items.Length; i++)
        {
            WeaponInfo w = items[i];
            if (w.MaxCountAmmoInCage > max.MaxCountAmmoInCage) max.MaxCountAmmoInCage = w.MaxCountAmmoInCage;
            if (w.MaxCountAmmo > max.MaxCountAmmo) max.MaxCountAmmo = w.MaxCountAmmo;
            if (w.DamageInOther > max.DamageInOther) max.DamageInOther = w.DamageInOther;
            if (w.DamageInBody > max.DamageInBody) max.DamageInBody = w.DamageInBody;
            if (w.MaxDistance > max.MaxDistance) max.MaxDistance = w.MaxDistance;
            itemsList.Add(w);
        }
        string name = nameEn == null ? SubCategoriesNames.GetWeaponSubCategoryName(subType, StaticData.RUL) : (StaticData.RUL ? nameRu : nameEn);
        categoryList.Add(new WeaponData((int)subType, max, items) { Name = name });
    }
}
