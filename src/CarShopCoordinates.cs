using System;
using UnityEngine;

/// <summary>
/// A car shop's entrance and the point where its bought cars are placed. A struct, so clearing
/// the current shop clears only CrShCtrlN's copy, not the entry in its Shops list.
/// </summary>
[Serializable]
public struct CarShopCoordinates {
    public MapInteractiveObject EnterToShop;
    public Transform CarGeneratePoint;
}
