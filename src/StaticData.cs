using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The game's shared data: the player's saved data (PD), which PlayerPrefs hold and which are loaded when
/// StaticData is first used, the language of the texts, and the game's limits.
/// </summary>
public static class StaticData
{
    public const int MaxPlayerHealth = 100;
    public const int MaxPlayerArmor = 100;

    //squared render distances: 30 to 500 metres
    public const float MinRenderSqrDistance = 900f;
    public const float MaxRenderSqrDistance = 250000f;

    /// <summary>
    /// Set when the player comes to the level from the tutorial scene: the tutorial car keeps its
    /// colour (TutorialCarColor, whose alpha 0 means none).
    /// </summary>
    public static bool ChangeTutorialOnGame;
    public static Color TutorialCarColor = new Color(1f, 1f, 1f, 0f);

    /// <summary>
    /// Raised before the data are written, so that holders of unsaved values put them into PD.
    /// </summary>
    public static event Action PreSave;
    /// <summary>
    /// Raised after the data are written.
    /// </summary>
    public static event Action SavePD;

    public static PlayerData PD;

    /// <summary>
    /// Russian texts when the system language is Russian, else English.
    /// </summary>
    public static bool RUL
    {
        get { return Application.systemLanguage == SystemLanguage.Russian; }
    }

    static StaticData()
    {
        LoadPlayerData();
    }

    /// <summary>
    /// The ammo one refill gives for a weapon kind: one clip.
    /// </summary>
    public static int GetCountAmmo(int type)
    {
        return StaticDataObjects.Weapons.GetInfo(type).MaxCountAmmoInCage;
    }

    public static void SavePlayerData()
    {
        if (PreSave != null)
            PreSave();

        PlayerPrefs.SetInt("Money", PD.Money);
        PlayerPrefs.SetInt("CurrentHealth", PD.CurrentHealth);
        PlayerPrefs.SetInt("CurrentArmor", PD.CurrentArmor);
        PlayerPrefs.SetFloat("Sound", PD.Sound);
        PlayerPrefs.SetString("CountAmmoWeapons", string.Join(",", PD.CountAmmoWeapons));
        PlayerPrefs.SetString("Clothes", ToText(PD.Clothes));
        PlayerPrefs.SetString("ClothesOnHero", ToText(PD.ClothesOnHero));
        PlayerPrefs.SetString("CompletedMissions", ToText(PD.CompletedMissions));
        PlayerPrefs.Save();

        if (SavePD != null)
            SavePD();
    }

    /// <summary>
    /// Keys that were never saved keep the values of a new game.
    /// </summary>
    static void LoadPlayerData()
    {
        PD = new PlayerData();
        PD.Money = PlayerPrefs.GetInt("Money", PD.Money);
        PD.CurrentHealth = PlayerPrefs.GetInt("CurrentHealth", PD.CurrentHealth);
        PD.CurrentArmor = PlayerPrefs.GetInt("CurrentArmor", PD.CurrentArmor);
        PD.Sound = PlayerPrefs.GetFloat("Sound", PD.Sound);
        string s = PlayerPrefs.GetString("CountAmmoWeapons", string.Empty);
        if (s.Length > 0)
        {
            string[] t = s.Split(',');
            for (int i = 0; i < t.Length && i < PD.CountAmmoWeapons.Length; i++)
                PD.CountAmmoWeapons[i] = Convert.ToInt32(t[i]);
        }
        FromText(PlayerPrefs.GetString("Clothes", string.Empty), PD.Clothes);
        FromText(PlayerPrefs.GetString("ClothesOnHero", string.Empty), PD.ClothesOnHero);
        FromText(PlayerPrefs.GetString("CompletedMissions", string.Empty), PD.CompletedMissions);
    }

    //словарь в строку вида "ключ:значение,ключ:значение"
    static string ToText(Dictionary<int, int> dictionary)
    {
        var sb = new StringBuilder();
        foreach (var pair in dictionary)
        {
            if (sb.Length > 0)
                sb.Append(',');
            sb.Append(pair.Key).Append(':').Append(pair.Value);
        }
        return sb.ToString();
    }

    static void FromText(string text, Dictionary<int, int> dictionary)
    {
        if (text.Length == 0)
            return;
        string[] pairs = text.Split(',');
        for (int i = 0; i < pairs.Length; i++)
        {
            string[] t = pairs[i].Split(':');
            dictionary[Convert.ToInt32(t[0])] = Convert.ToInt32(t[1]);
        }
    }
}

public class StoreCars : MonoBehaviour
{
}

public class StaticDataObjects
{
    public static ClothStaticData Clothes = new ClothStaticData();
    public static WeaponStaticData Weapons = new WeaponStaticData();
    public static CarStaticData Cars = new CarStaticData();
}

/// <summary>
/// The resource path of one prefab, with optional caching of the loaded asset.
/// </summary>
public class PrefabInfo
{
    //unique ID
    public int ID = 0;

    public string Path = null;

    public GameObject Prefab = null;

    private bool cache = false;

    /// <summary>
    /// Turning caching on loads the asset at once if it is not loaded yet. Turning it off drops the
    /// reference.
    /// </summary>
    public bool Cache
    {
        get { return this.cache; }
        set
        {
            this.cache = value;

            if (this.cache)
            {
                if (this.Prefab == null)
                {
                    this.Prefab = Resources.Load(this.Path, typeof(GameObject)) as GameObject;
                }
            }
            else
            {
                this.Prefab = null;
            }
        }
    }

    public GameObject Get()
    {
        // Without the cache, every call loads from Resources again.
        return this.Cache ? this.Prefab : Resources.Load(this.Path, typeof(GameObject)) as GameObject;
    }
}

public class CategoryPrefabs
{
    public PrefabInfo[] Prefabs;

    public CategoryPrefabs(int count = 0)
    {
        this.Prefabs = new PrefabInfo[count];
    }

    /// <summary>
    /// An unknown ID does not return null. It creates a new empty GameObject in the scene on every
    /// call.
    /// </summary>
    public GameObject Get(int _ID)
    {
        for (int i = 0; i < this.Prefabs.Length; i++)
        {
            if (Prefabs[i].ID == _ID)
            {
                return Prefabs[i].Get();
            }
        }

        return new GameObject();
    }
}


//этот класс представляет общую инофрмацию для таких объектов - НПС, машины, оружия
//структура справочника
public abstract class TemplateStaticData<T, T2> where T: IdentifierClass where T2: IdentifierClass
{
    private Dictionary<int, CategoryPrefabs> PrefabsData;//хранит в себе список префабов

    private T2[] Categories = null;//вся информация в виде массива

    private T[] AllItems = null;//вся информация в виде массива

    private T cacheInfo = null;//кэш полученного элемента

    private T2 cacheData = null;//кэш полученного элемента

    /// <summary>
    /// Init is a virtual call made from the base constructor, so it runs before any field
    /// initializers and constructor body of the derived class.
    /// </summary>
    public TemplateStaticData()
    {
        // Keyed by prefab type. InitPrefabs for a type that already exists replaces its category.
        this.PrefabsData = new Dictionary<int, CategoryPrefabs>(2);

        List<T> allItemsList;
        List<T2> categoryList;

        this.Init(out allItemsList, out categoryList);

        this.Categories = categoryList.ToArray();
        this.AllItems = allItemsList.ToArray();
    }

    protected abstract void Init(out List<T> itemsList, out List<T2> categoryList);

    //получить элемент информации
    public T GetInfo(int ID)
    {
        Get<T>(ID, AllItems, ref cacheInfo);
        return this.cacheInfo;
    }

    //получить элемент данных
    public T2 GetData(int ID)
    {
        Get<T2>(ID, Categories, ref cacheData);
        return this.cacheData;
    }

    /// <summary>
    /// Throws KeyNotFoundException if no prefabs were initialized for typePrefab.
    /// </summary>
    public GameObject GetPrefab(int elem, int typePrefab)
    {
        return this.PrefabsData[typePrefab].Get(elem);
    }

    /// <summary>
    /// A cache hit skips the scan. The scan goes from the end, so with duplicate IDs the last one
    /// wins.
    /// </summary>
    private void Get<T3>(int ID, T3[] array, ref T3 cache) where T3 : IdentifierClass
    {
        if (cache != null && cache.ID == ID)
        {
            return;
        }

        for (int i = array.Length - 1; i >= 0; i--)
        {
            if (array[i].ID == ID)
            {
                cache = array[i];
                return;
            }
        }

        cache = null;
    }

    /// <summary>
    /// инициализиация префабов
    /// </summary>
    /// <param name="type">тип префабов</param>
    /// <param name="list">список элементов категории</param>
    /// <param name="path">путь к префабам категории</param>
    /// <param name="cache">кэширование</param>
    protected void InitPrefabs(int type, List<T> list, string path, bool cache)
    {
        CategoryPrefabs pref = new CategoryPrefabs(list.Count);

        for (int i = 0; i < pref.Prefabs.Length; i++)
        {
            T item = list[i];
            // The prefab path is the category path followed by the item name. Setting Cache here
            // loads every prefab immediately.
            pref.Prefabs[i] = new PrefabInfo()
            {
                ID = item.ID,
                Path = path + item.Name,
                Cache = cache
            };
        }

        if (this.PrefabsData.ContainsKey(type))
        {
            this.PrefabsData[type] = pref;
        }
        else
        {
            this.PrefabsData.Add(type, pref);
        }
    }
}

//базовый класс для категории информации
public class IdentifierClass
{
    [HideInInspector]
    public int ID;

    [HideInInspector]
    public int Type;

    [HideInInspector]
    public string Name;
}

public abstract class TemplateData<T>: IdentifierClass where T: IdentifierClass
{
    public T MaxStats;//статистика категории(рейтинг),определяет максимальные значения каждой характеристики внутри категории(например макс. скорость передвижению, макс. урон, меткость, размер магазина, скорострельность)
    public T[] Items;//конкретные экземпляры(например:визирные винтовки, пистолеты, транспортные средства)

    public abstract Stats[] ViewStats(T typeWI);

    protected TemplateData()
    {

    }

    /// <summary>
    /// Stamps each item with this category's id as its Type.
    /// </summary>
    protected void Init(int id, T maxStats, T[] items)
    {
        ID = id;
        MaxStats = maxStats;
        Items = items;
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Type = id;
        }
    }

    //получить информацию об этом элементе,элемент идентифицируется по уникальному номеру ID
    public bool TryGet(int id, out T info)
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i].ID == id)
            {
                info = Items[i];
                return true;
            }
        }

        info = null;
        return false;
    }

    //получить информацию об этом элементе,элемент идентифицируется по уникальному номеру ID
    public T Get(int id)
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i].ID == id)
            {
                return Items[i];
            }
        }

        return null;
    }

    //получить характеристики по ID
    public Stats[] ViewStats(int id)
    {
        return ViewStats(this.Get(id));
    }
}
