/*
 * Keeps an image on the screen point of a world target, using FreeLookCam's camera, and moves it
 * in LateUpdate while shown. The shown flag records whether the mark should be visible, separately
 * from whether the image is active, so re-enabling the component brings the image back only if it
 * was shown with a target.
 */
using UnityEngine;

/// <summary>
/// The aim mark drawn over the player's target on screen. DeactivateCrosshair hides it but keeps
/// the target; ClearTarget drops both.
/// </summary>
public class TargetCrosshair : MonoBehaviour
{
    public RectTransform CrosshairImage;

    private Transform target;
    private bool shown;

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
        Show(target != null);
        Place();
    }

    public void ClearTarget()
    {
        target = null;
        Show(false);
    }

    public void DeactivateCrosshair()
    {
        Show(false);
    }

    private void OnEnable()
    {
        if (CrosshairImage != null)
            CrosshairImage.gameObject.SetActive(shown && target != null);
    }

    private void OnDisable()
    {
        if (CrosshairImage != null)
            CrosshairImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs after every Update, so the mark tracks the target's position for this frame.
    /// </summary>
    private void LateUpdate()
    {
        if (shown)
            Place();
    }

    private void Show(bool state)
    {
        shown = state;
        // The image stays hidden while this component is disabled; OnEnable applies shown later.
        if (CrosshairImage != null)
            CrosshairImage.gameObject.SetActive(state && isActiveAndEnabled);
    }

    private void Place()
    {
        if (target == null || CrosshairImage == null || FreeLookCam.I == null)
            return;
        CrosshairImage.position = FreeLookCam.I.cam.WorldToScreenPoint(target.position);
    }
}
