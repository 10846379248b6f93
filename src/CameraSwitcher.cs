using UnityEngine;

/// <summary>
/// Knows the main camera rig, for the map and minimap arrows.
/// </summary>
public class CameraSwitcher : MonoBehaviour
{
    public static CameraSwitcher Instance;

    public FreeLookCam MainCamera;

    private void Awake()
    {
        Instance = this;
        if (MainCamera == null)
            MainCamera = GetComponentInChildren<FreeLookCam>();
    }
}
