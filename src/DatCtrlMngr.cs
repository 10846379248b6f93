/*
 * MonoBehaviour with only an empty constructor; GoToHousePanN checks just whether one is assigned.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.Events;

public class DatCtrlMngr : MonoBehaviour
{
    public DatCtrlMngr()
    {
    }
}
