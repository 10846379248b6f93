/*
 * Tracks owned and worn clothes in StaticData.PD and shows worn items as instances parented to
 * HeadPoint. PD.Clothes marks ownership with a flag of 1 per kind, and PD.ClothesOnHero maps a
 * slot number to the worn kind or -1. SetInSlot records the mapping and then rebuilds the slot's
 * visual through OnCloth; Start re-dresses every recorded slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClCtrlN : MonoBehaviour
{
    public static ClCtrlN I;
    public Transform HeadPoint;//Где на экране надеть вещь
    /// <summary>
    /// Spawned visual per slot number; Awake pre-fills slots 0 to 3 with null.
    /// </summary>
    private Dictionary<int, GameObject> currentObjs;
    void Awake()
    {
        I = this;
        currentObjs = new Dictionary<int, GameObject>(4);
        for (int i = 0; i < 4; i++)
            currentObjs.Add(i, null);
    }
    void Start()
    {
        CheckSlots();
    }
    /// <summary>
    /// True only when the kind's slot holds this exact kind; a slot missing from ClothesOnHero
    /// counts as -1.
    /// </summary>
    public bool GetClothDressStatus(ClothKinds kind)
    {
        int wornKind;
        int slotType = (int)GetSlotType(kind);
        if (!StaticData.PD.ClothesOnHero.TryGetValue(slotType, out wornKind))
            wornKind = -1;
        return wornKind == (int)kind;
    }
    /// <summary>
    /// Owned means a stored flag of exactly 1; a missing entry gives false.
    /// </summary>
    public bool GetClothStatus(ClothKinds kind)
    {
        int ownedFlag;
        if (!StaticData.PD.Clothes.TryGetValue((int)kind, out ownedFlag))
            ownedFlag = -1;
        return ownedFlag == 1;
    }
    public void AddClothesInWardrobe(ClothKinds kind)
    {
        int claIndex = (int)kind;
        if (StaticData.PD.Clothes.ContainsKey(claIndex))
            StaticData.PD.Clothes[claIndex] = 1;
        else
            StaticData.PD.Clothes.Add(claIndex, 1);
    }
    public void AddClothesAndSetInSlot(ClothKinds kind)
    {//Метод испольуется, когда вещь покупается сразу (Всегда только из магазина)
        AddClothesInWardrobe(kind);
        SetInSlot(kind, true);
    }
    public GameObject GetPrefab(ClothKinds kind)
    {
        return StaticDataObjects.Clothes.GetPrefab((int)kind, 0);
    }
    /// <summary>
    /// Any object already in the slot is destroyed first, so a slot holds at most one spawned item;
    /// with putOn false the slot is left without a visible item.
    /// </summary>
    public void OnCloth(ClothKinds kind, bool putOn)
    {
        int slotType=(int)GetSlotType(kind);
        GameObject obj;
        // A destroyed object still stored here compares equal to null under Unity's overload, so
        // it is not destroyed twice.
        if (currentObjs.TryGetValue(slotType, out obj) && obj != null)
            GameObject.Destroy(obj);
        if (putOn)
        {
            //Создаём эту вещь в точке Head Point
            obj = Instantiate(GetPrefab(kind), HeadPoint.position, HeadPoint.rotation);
            obj.transform.SetParent(HeadPoint);
            currentObjs[slotType] = obj;
        }
    }
    public void SetInSlot(ClothKinds kind, bool state)
    {
        int claIndex = (int)kind;
        int slotType = (int)GetSlotType(kind);
        Debug.Log("SetInSlot=" + kind + " state=" + state);
        StaticData.PD.ClothesOnHero[slotType] = state ? claIndex : -1;
        OnCloth(kind, state);
    }
    public ClothesSlotType GetSlotType(ClothKinds kind)
    {
        return StaticDataObjects.Clothes.GetInfo((int)kind).SlotType;
    }
    void CheckSlots()
    {//Одевает всё, что должно быть одето
        // OnCloth only changes currentObjs, so ClothesOnHero is not modified while its keys are
        // enumerated.
        foreach (int slo in StaticData.PD.ClothesOnHero.Keys)
        {
            int claOn = StaticData.PD.ClothesOnHero[slo];
            if (claOn > -1)
                OnCloth((ClothKinds)claOn, true);
        }
    }
}
