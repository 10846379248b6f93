/*
 * Keeps the minimap camera at its starting height over whatever object the player controls. It
 * looks straight down and turns with the main camera's heading, so the map rotates with the view.
 */
using UnityEngine;

/// <summary>
/// Minimap camera follow character control object and strictly down on it
/// </summary>
public class MiniMapCameraFollow : MonoBehaviour
{
    private Transform thisTrans;
    private float height;

    void Awake()
    {
        thisTrans = transform;
        height = thisTrans.position.y;
    }

    private Vector3 tmpV3;
    /// <summary>
    /// Runs after all Update calls, so it reads this frame's final positions.
    /// </summary>
    void LateUpdate()
    {   
            // Follow player object
        tmpV3 = PlScrN.CurrentObjectPlayerControl.position;
        tmpV3.y = height;
        thisTrans.position = tmpV3;

            // Copy view direction (relative camera)
        tmpV3 = CameraSwitcher.Instance.MainCamera.camTrans.eulerAngles;
        tmpV3.x = 90;
        tmpV3.z = 0;
        thisTrans.eulerAngles = tmpV3;

        

    }
}
