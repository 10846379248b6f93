/*
 * Forwards the banner's tap and close actions to the single BannerController instance, and does
 * nothing when none exists.
 */
using UnityEngine;

public class BannerOpener : MonoBehaviour
{
    public void URLOpen()
    {
        if (BannerController.Instance != null)
        {
            BannerController.Instance.URLOpen();
        }
    }

    public void Close()
    {
        if (BannerController.Instance != null)
        {
            BannerController.Instance.Close();
        }
    }

}
