using System;
using UnityEngine;

/// <summary>
/// Kinds of packages; the value is the package's id in PackagesControl and UIPanelPackage.
/// </summary>
public enum TypePackage
{
    FirstAid = 0,
    Armor = 1
}

/// <summary>
/// The player's stored first-aid and armor packages: pickups add them, the package panel uses
/// them. Change reports (id, count) after every change.
/// </summary>
public class PackagesControl : MonoBehaviour
{
    public static PackagesControl I;

    public event Action<int, int> Change;

    private int[] counts = new int[2];

    void Awake()
    {
        I = this;
    }

    public void AddPackage(TypePackage type, int count)
    {
        int id = (int)type;
        counts[id] += count;
        OnChange(id);
    }

    public void GetData(int id, ref int count)
    {
        count = counts[id];
    }

    /// <summary>
    /// A first-aid package refills health to its maximum.
    /// </summary>
    public void UseHealthPackage()
    {
        if (Use(TypePackage.FirstAid))
            PlScrN.Info.LifeControl.SetMaxHP();
    }

    public void UseArmorPackage()
    {
        if (Use(TypePackage.Armor))
            PlScrN.Info.LifeControl.SetMaxARMOR();
    }

    /// <summary>
    /// Takes one package of the type, if there is one.
    /// </summary>
    bool Use(TypePackage type)
    {
        int id = (int)type;
        if (counts[id] <= 0)
            return false;

        counts[id]--;
        OnChange(id);
        return true;
    }

    void OnChange(int id)
    {
        if (Change != null)
            Change(id, counts[id]);
    }
}
