using UnityEngine;

/// <summary>
/// Prefabs shared by the game's scripts, loaded from Resources by name.
/// </summary>
public static class PrefabsData
{
    /// <summary>
    /// The prefab with this name, or null when it is not in Resources.
    /// </summary>
    public static GameObject Get(string name)
    {
        return Resources.Load(GetPath(name)) as GameObject;
    }

    private static string GetPath(string name)
    {
        switch (name)
        {
            case "Money":
                return "Game/DropObjects/Money";
            case "PistolCash":
                return "Game/DropObjects/PistolCash";
            case "TargetMarker":
                return "Game/TargetMarker";
            case "TargetMarkerNew":
                return "Game/TargetMarkerNew";
            case "CheckPointArrow":
                return "Game/CheckPointArrow";
            case "Icon":
                return "Maps/Icon";
            case "IconMap":
                return "Maps/IconMap";
            case "IconMiniMap":
                return "Maps/IconMiniMap";
            case "TakenMoneyView":
                return "UI/TakenMoneyView";
        }
        EditorDebugError.AnyError(typeof(PrefabsData), "GetPath's name not exist: " + name, true);
        return string.Empty;
    }
}
