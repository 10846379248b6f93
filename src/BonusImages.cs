using System;
using UnityEngine;

/// <summary>
/// The picture of one gift type, set in the inspector of UIBonusesPanel.
/// </summary>
[Serializable]
public class BonusImages
{
    public GiftType Type;
    public Sprite GiftSprite;
}
