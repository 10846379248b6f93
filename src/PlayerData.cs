using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved data (StaticData.PD). A new game starts with full health, no money, no ammo
/// and no clothes, and the sound on.
/// </summary>
public class PlayerData
{
    public int Money;
    public int CurrentHealth = StaticData.MaxPlayerHealth;
    public int CurrentArmor;
    //ammo by weapon kind (WeaponsKinds)
    public int[] CountAmmoWeapons = new int[Enum.GetValues(typeof(WeaponsKinds)).Length];
    //cloth kind (ClothKinds) -> 1 when bought
    public Dictionary<int, int> Clothes = new Dictionary<int, int>();
    //slot (ClothesSlotType) -> the cloth kind worn, -1 when empty
    public Dictionary<int, int> ClothesOnHero = new Dictionary<int, int>();
    //mission number -> 1 when completed
    public Dictionary<int, int> CompletedMissions = new Dictionary<int, int>();
    //1 - sound on
    public float Sound = 1f;
}
