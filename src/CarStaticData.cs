using System.Collections.Generic;

/// <summary>
/// Kinds of cars. The value is the car's ID in the catalogue; the car's ID in Cars/car_info
/// (StaticCarData) is this value + 1.
/// </summary>
public enum CarsKinds
{
    Sedan,
    Hatchback,
    Pickup,
    Taxi,
    SportsCar,
    MuscleCar,
    Limousine,
    ArmyJeep,
}

/// <summary>
/// Car categories of the shop and the home storage; the value is the category's ID.
/// </summary>
public enum CategoryCar
{
    CUSTOM,
    SPORTCARS,
    UNIQUE,
    MILITARY,
    SPECIAL,
}

/// <summary>
/// The car catalogue: every car with its stats, grouped by category, and the prefab paths: type 0
/// is the shop and garage model ("Cars/Models/" + name), type 1 the wrecked car
/// ("Cars/WreckedCars/" + name), type 2 the car itself ("Cars/PrefabCars/" + name).
/// </summary>
public class CarStaticData : TemplateStaticData<CarStatsInfo, CarStatsData>
{
    public const int ModelPrefab = 0;
    public const int WreckedPrefab = 1;
    public const int CarPrefab = 2;

    protected override void Init(out List<CarStatsInfo> itemsList, out List<CarStatsData> categoryList)
    {
        bool ru = StaticData.RUL;
        CarStatsData.StatsName = ru ? new[] { "ПРОЧНОСТЬ", "СКОРОСТЬ", "УПРАВЛЕНИЕ" } : new[] { "HEALTH", "SPEED", "CONTROL" };

        itemsList = new List<CarStatsInfo>();
        categoryList = new List<CarStatsData>();

        // health, speed, control
        Add(itemsList, categoryList, CategoryCar.CUSTOM,
            Item(CarsKinds.Sedan, 500f, 120f, 0.6f),
            Item(CarsKinds.Hatchback, 400f, 110f, 0.7f),
            Item(CarsKinds.Pickup, 700f, 100f, 0.5f));
        Add(itemsList, categoryList, CategoryCar.SPORTCARS,
            Item(CarsKinds.SportsCar, 450f, 200f, 0.9f),
            Item(CarsKinds.MuscleCar, 550f, 180f, 0.7f));
        Add(itemsList, categoryList, CategoryCar.UNIQUE,
            Item(CarsKinds.Limousine, 800f, 130f, 0.5f));
        Add(itemsList, categoryList, CategoryCar.MILITARY,
            Item(CarsKinds.ArmyJeep, 1500f, 120f, 0.6f));
        Add(itemsList, categoryList, CategoryCar.SPECIAL,
            Item(CarsKinds.Taxi, 500f, 130f, 0.6f));

        InitPrefabs(ModelPrefab, itemsList, "Cars/Models/", false);
        InitPrefabs(WreckedPrefab, itemsList, "Cars/WreckedCars/", false);
        InitPrefabs(CarPrefab, itemsList, "Cars/PrefabCars/", false);
    }

    /// <summary>
    /// The car's stats by kind, against the best in its category.
    /// </summary>
    public Stats[] ViewStats(CarsKinds kind)
    {
        CarStatsInfo info = GetInfo((int)kind);
        return GetData(info.Type).ViewStats(info);
    }

    static CarStatsInfo Item(CarsKinds kind, float health, float speed, float control)
    {
        return new CarStatsInfo(health, speed, control, (int)kind) { Name = kind.ToString() };
    }

    /// <summary>
    /// Adds a category with its cars; its MaxStats hold the best value of each stat among them.
    /// </summary>
    static void Add(List<CarStatsInfo> itemsList, List<CarStatsData> categoryList, CategoryCar category, params CarStatsInfo[] items)
    {
        var max = new CarStatsInfo(0f, 0f, 0f);
        for (int i = 0; i < items.Length; i++)
        {
            CarStatsInfo c = items[i];
            if (c.MaxHealth > max.MaxHealth) max.MaxHealth = c.MaxHealth;
            if (c.MaxSpeed > max.MaxSpeed) max.MaxSpeed = c.MaxSpeed;
            if (c.MaxControl > max.MaxControl) max.MaxControl = c.MaxControl;
            itemsList.Add(c);
        }
        categoryList.Add(new CarStatsData((int)category, max, items)
        {
            Name = SubCategoriesNames.GetCarsSubCategoryName(category, StaticData.RUL)
        });
    }
}
