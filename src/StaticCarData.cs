	/*
	 * Builds a static catalogue of cars from two text resources the first time StaticCarData is
	 * touched. car_info gives each car's ID, prefab type and flags. The colours file then assigns
	 * shared palettes to listed IDs. The static methods look cars up by ID to pick colours, fetch
	 * prefabs through StaticDataObjects with the ID shifted down by one, and map effect names to
	 * Resources paths.
	 */
	using UnityEngine;
	using System;
	using System.Collections.Generic;

public class StaticCarData
{
    private static Dictionary<string, int> xt;


    public class InformationCar
    {
        public int ID;

        public GameObject Prefab;
        public GameObject WreckedPrefab;

        public Color32[] Colors;
        public int CountColors;

        public TypePrefabCar TypePrefab;

        public bool Cache;
        public bool UsedInDefaultTraffic;

        public GameObject GetPrefabCar () {
            // IDs are one-based, so the lookup index is ID - 1; the wrecked variant passes
            // WreckedPrefab instead of CarPrefab.
            return StaticDataObjects.Cars.GetPrefab(ID - 1, CarStaticData.CarPrefab);
        }

        public GameObject GetPrefabWrecedCar () {
            return StaticDataObjects.Cars.GetPrefab(ID - 1, CarStaticData.WreckedPrefab);
        }
    }

    public enum TypePrefabCar
    {
        Free,
        Pay,
        Unique,
    }

    public const string PrefabCarName = "Car";
    public const string PrefabCarRoot = "Cars";

    private const string PrefabCarsPath = "Cars/PrefabCars/Car";
    private const string PrefabWCarsPath = "Cars/WreckedCars/Car_Wrecked";
    private const string ColorCarsPath = "Cars/Colors/colors";


    public const string InfoCarsPath = "Cars/car_info";
    private static readonly bool Cache;
    public static readonly int CountCars;
    public static readonly Dictionary<int, InformationCar> Cars;
    public static readonly int[] ArrayIndexAccessCars;


    //Static Constructor
    static StaticCarData() {
        //получаем строку из файла cars-info
        string s = DataParser.MassByteToString(Resources.Load<TextAsset>(
            InfoCarsPath).bytes);

        //разделитель строки по машинам(строкам)
        string[] individualString = s.Split(';');

        // Entries are separated by ';' and fields by ','; each entry needs at least four integer
        // fields, or Convert/indexing throws.
        int individualStringCount = individualString.Length;

        if (individualStringCount == 0) {
            Debug.LogError(typeof (StaticCarData) + " error: Bad Parse Car_Info.txt(;)");
            return;
        }

        var list = new List<InformationCar>();

        // Walking backwards makes list hold the entries in reverse file order: "1,0,0,1;2,1,0,0"
        // yields list [car 2, car 1].
        for (int i = individualStringCount - 1; i >= 0; i--) {
            string[] t = individualString[i].Split(',');
            if (t.Length == 0)
                continue;
            var car = new InformationCar();
            // Fields in order: ID, TypePrefabCar value, cache flag and default-traffic flag, where
            // only 1 means true.
            car.ID = Convert.ToInt32(t[0]);
            car.TypePrefab = (TypePrefabCar) Convert.ToInt32(t[1]);
            car.Cache = Convert.ToInt32(t[2]) == 1;
            car.UsedInDefaultTraffic = Convert.ToInt32(t[3]) == 1;

            list.Add(car);
        }
        CountCars = list.Count;

        ArrayIndexAccessCars = new int[CountCars];

        Cars = new Dictionary<int, InformationCar>();

        // ArrayIndexAccessCars[i] mirrors list[i], so it keeps that reversed order, e.g. [2, 1];
        // Cars.Add throws on a repeated ID.
        for (int i = CountCars - 1; i >= 0; i--) {
            InformationCar car = list[i];
            ArrayIndexAccessCars[i] = car.ID;
            Cars.Add(car.ID, car);
        }
        s = Resources.Load<TextAsset>(ColorCarsPath).text;
        string[] colorNormalCars = s.Split(';');

        for (int i = colorNormalCars.Length - 1; i >= 0; i--) {
            // Each entry reads "ids=colours": "3,5=255 0 0,0 0 255" gives cars 3 and 5 both
            // colours (255,0,0) and (0,0,255), with alpha always 255.
            string[] text = colorNormalCars[i].Split('=');
            string[] nameOfColor = text[0].Split(',');
            string[] c = text[1].Split(',');
            int r = c.Length;
            var colors = new Color32[r];
            for (int j = r - 1; j >= 0; j--) {
                string[] classicColorString = c[j].Split(' ');
                colors[j] = new Color32(Convert.ToByte(classicColorString[0]),
                                         Convert.ToByte(classicColorString[1]),
                                         Convert.ToByte(classicColorString[2]), byte.MaxValue);
            }

            for (int j = nameOfColor.Length - 1; j >= 0; j--) {
                // Every listed ID must already be in Cars or the indexer throws
                // KeyNotFoundException; all listed cars share one Color32 array.
                InformationCar d = Cars[Convert.ToInt32(nameOfColor[j])];
                d.Colors = colors;
                d.CountColors = r;
            }
        }
    }

    /// <summary>
    /// True only for a known ID that received at least one colour.
    /// </summary>
    public static bool IsColorByID (int ID) {
        InformationCar car;
        return Cars.TryGetValue(ID, out car) && car.CountColors > 0;
    }

    public static bool GetRandomColorCarByID(int ID, out Color color) {
        InformationCar car;
        if (Cars.TryGetValue(ID, out car) && car.CountColors > 0) {
            // Random.Range with int bounds excludes the maximum, so the index runs from 0 to
            // CountColors - 1.
            color = car.Colors[UnityEngine.Random.Range(0, car.CountColors)];
            return true;
        }
        // For an unknown ID or a car without colours, the result is white and the return value is
        // false.
        color = Color.white;
        return false;
    }

    public static int CheckColorCarByID (int ID) {
        InformationCar car;
        // An unknown ID and a car without colours both yield 0.
        return Cars.TryGetValue(ID, out car) ? car.CountColors : 0;
    }

    public static GameObject CreateCarByIDAtPosition(int ID, Vector3 pos, Quaternion qua)
    {
        return UnityEngine.Object.Instantiate(GetPrefabCarID(ID), pos, qua) as GameObject;
    }

    public static GameObject GetPrefabCarID(int id)
    {
        return StaticDataObjects.Cars.GetPrefab(id - 1, CarStaticData.CarPrefab);
    }

    public static GameObject GetPrefabWreckedCar(int id)
    {
        return StaticDataObjects.Cars.GetPrefab(id - 1, CarStaticData.WreckedPrefab);
    }

    public static GameObject Get(string indexer) {
        // The as cast yields null when the loaded asset is not a GameObject.
        return Resources.Load(GetPath(indexer)) as GameObject;
    }

    private static string GetPath(string name)
    {
        switch (name)
        {
            case "wheelSlipAsphalt":
                return "Cars/VisualEffects/WheelSlipAsphalt";
            case "CarEngineFire":
                return "Cars/VisualEffects/CarEngineFire";
            case "CarEngineSmoke":
                return "Cars/VisualEffects/CarEngineSmoke";
            case "Explosion":
                return "Game/VisualEffects/Explosion";
            case "Sparks":
                return "Game/VisualEffects/Sparks";
        }
        // An unknown name is reported through EditorDebugError and falls through to string.Empty.
        EditorDebugError.AnyError(typeof(PrefabsData), "GetPath's name not exist. If Cars, check \"public const int CountCars\"", true);
        return string.Empty;
    }
}
