/*
 * Singleton that selects the active car shop from the configured Shops, either by its entrance
 * object or by entrance ID, and computes spawn positions around that shop's CarGeneratePoint.
 */
using System;
using UnityEngine;

public class CrShCtrlN : MonoBehaviour
{
    public static CrShCtrlN Instance { get; private set; }
    public ModelsContainer CarsContainer;
    public CarShopCoordinates[] Shops;
    CarShopCoordinates currentShop;
    private int boughtedCars;//Всего машин куплено
    void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Selection clears currentShop and the purchase counter first, so an entrance matching no
    /// entry leaves null points.
    /// </summary>
    public void SetCurrentShop(MapInteractiveObject shop)
    {
        SetEmptyShop();
        boughtedCars = 0;
        for (int i = 0; i < Shops.Length; i++)
            if (Shops[i].EnterToShop.Equals(shop))
            {
                currentShop = Shops[i];
                break;
            }
    }
    public void SetCurrentShop(int id)
    {
        SetEmptyShop();
        boughtedCars = 0;
        for (int i = 0; i < Shops.Length; i++)
            if (Shops[i].EnterToShop.ID==id)
            {
                currentShop = Shops[i];
                break;
            }
    }
    void SetEmptyShop()
    {
        currentShop.EnterToShop = null;
        currentShop.CarGeneratePoint = null;
    }
    public GameObject CreateCar(CarsKinds kind, Vector3 pos, Quaternion quad)
    {
        return null;
    }
    public void BuyCarInShop(CarsKinds kind)
    {

    }
    /// <summary>
    /// Returns CarGeneratePoint shifted by independent random X and Z offsets; reversed bounds are
    /// swapped, and equal bounds are widened by 0.1 each side, so 2 and 2 become 1.9 to 2.1.
    /// </summary>
    Vector3 ReturnRandomVectorXZ(float min, float max)
    {
        if (min > max)
        {
            float ot = min;
            min = max; max = ot;
        }
        else if (min == max)
        {
            min -= 0.1f; max += 0.1f;//Устранение повторения
        }
        return currentShop.CarGeneratePoint.position + new Vector3(UnityEngine.Random.Range(min, max), 0, UnityEngine.Random.Range(min, max));
    }
    /// <summary>
    /// Lays cars out from CarGeneratePoint by cars modulo 3: cars 0, 1, 2, 3 and 5 give offsets
    /// (0,0,0), (4,0,0), (4,0,8), (0,0,8) and (4,0,16).
    /// </summary>
    Vector3 SetCarPosition(int cars)
    {
        Vector3 vec = currentShop.CarGeneratePoint.position;
        int pos = cars % 3;
        switch (pos)
        {
            case 1: vec += new Vector3(4*1, 0, 0); break;
            case 2: vec += new Vector3(4*1, 0, 8 * (cars / 3 + 1)); break;
            default: vec += new Vector3(0, 0, 8 * (cars / 3)); break;
        }
        return vec;
    }
}
