/*
 * Clothing record holding the slot an item fills; the constructor sets Type to int.MinValue.
 */
using System;
using UnityEngine;

public class ClothInfo : IdentifierClass
{
    public ClothesSlotType SlotType = ClothesSlotType.BODY;

    public ClothInfo(ClothesSlotType slotType, int id = int.MinValue)
    {
        ID = id;
        Type = int.MinValue;

        SlotType = slotType;
    }
}
