using System;
using System.Collections.Generic;

/// <summary>
/// Сохраняемые данные игрока (StaticData.PD). A new game starts with full health, no money, no ammo
/// and no clothes, and the sound on.
/// </summary>
public class PlayerData
{
    public int Money;
    public int CurrentHealth = StaticData.MaxPlayerHealth;
    public int CurrentArmor;
    //патроны по виду оружия (WeaponsKinds)
    public int[] CountAmmoWeapons = new int[Enum.GetValues(typeof(WeaponsKinds)).Length];
    //вид одежды (ClothKinds) -> 1, если куплена
    public Dictionary<int, int> Clothes = new Dictionary<int, int>();
    //слот (ClothesSlotType) -> надетый вид одежды, -1 - пусто
    public Dictionary<int, int> ClothesOnHero = new Dictionary<int, int>();
    //номер миссии -> 1, если пройдена
    public Dictionary<int, int> CompletedMissions = new Dictionary<int, int>();
    //1 - звук включён
    public float Sound = 1f;
}
