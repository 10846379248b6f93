/*
 * Polls reachability every frame and shows internetWindowUI the first time no connection is found.
 * The flag is never cleared afterwards, so the window opens at most once.
 */
using UnityEngine;

public class ElterexInternetConnect : MonoBehaviour
{
    public GameObject internetWindowUI;
    bool openInternetOFFwindow;

    private void Awake()
    {
        openInternetOFFwindow = false;
    }

    private void Update()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable && ! openInternetOFFwindow)
        {
            Debug.Log("Error. Check internet connection!");
            OpenWindow();
        }
    }

    private void OpenWindow()
    {
        openInternetOFFwindow = true;
        internetWindowUI.SetActive(true);
    }
}
