/// <summary>
/// Modes of the free-look camera rig (FreeLookCam.SetMode).
/// </summary>
public enum CameraState
{
    HANDLE,
    AUTO,
    AUTO_CAR,
    LOCK,
    FixedDirection,
    FixedDirection_HANDLE,
    CARTOON,
    THIRD
}
