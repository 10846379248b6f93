// Stand-in for CameraFilterPack_TV_80, the old-TV camera image effect of the Camera Filter Pack asset,
// which can't be had here. The game only switches it on and off (enabled); nothing is drawn.
using UnityEngine;

public class CameraFilterPack_TV_80 : MonoBehaviour
{
}
