/*
 * Declares no members of its own beyond IPanelElementUI.
 */
using UnityEngine;

public class EnterToBuildingPanelUI : IPanelElementUI
{
}
