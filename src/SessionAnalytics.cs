/*
 * Hooks Unity's start, pause and per-frame callbacks, but every body is empty, so it has no
 * effect.
 */
using UnityEngine;

/// <summary>
/// Сессионная аналитика
/// </summary>
public class SessionAnalytics : MonoBehaviour
{
    #region Monobeh
    void Start()
    {

    }

    void OnApplicationPause(bool pauseStatus)
    {

    }

    void Update()
    {
       
    }
    #endregion Monobeh
}
