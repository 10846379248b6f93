/*
 * Offers a reward through a yes/no dialog that depends on advertising. Start builds one parameter
 * object with localized button labels and accept and cancel handlers. Each SetBonus call reuses
 * that object, changing only its text and sprite and storing the caller's callback. If no rewarded
 * video or interstitial is loaded, the dialog is skipped and the callback gets false at once.
 * SetBonus relies on Start having run first, because adParams is null until then.
 */
using System;
using Advertising;
using UnityEngine;

using UserDialogMessage;

public class ControllerAdBonus : MonoBehaviour 
{
    public static ControllerAdBonus I;

    private Action<bool> local_callBack;

    private UserDialogMessageControllerParams adParams;

    private void Awake()
    {
        I = this;
    }

    private void Start()
    {
        adParams = new UserDialogMessageControllerParams
        {
            UIParams = new UserDialogMessageUIParams()
            {
                acceptSprite = SpriteData.I.AdVideoWatch,
                accept = StaticData.RUL ? "Да" : "Yes",
                cancel = StaticData.RUL ? "Нет" : "No",

                isAccept = true,
                TypeCancel = TypeCancelButton.Red
            },

            OnAccept = OnTakeBonus,
            OnCancel = OnClosePanelBonus
        };
    }

    public void SetBonus (string text, Sprite sprite, Action<bool> callback)
    {
        adParams.UIParams.mainSprite = sprite;
        adParams.UIParams.main = text;
        // Replaces any earlier callback, so only the latest SetBonus caller is notified.
        local_callBack = callback;

        if (AdCernel.IsLoadedRewardedVideoOrInterstitial())
        {
            ControllerUserDialogMessage.I.SetUserDialogMessage(adParams);
        }
        else
        {
            OnClosePanelBonus();
        }
    }

    private void OnTakeBonus()
    {
        if (local_callBack != null)
            local_callBack(true);

        // The callback gets true before the ad is requested, not after it is watched.
        AdGenerator.I.ShowAnyAD(true, 1);
    }

    private void OnClosePanelBonus()
    {
        if (local_callBack != null)
            local_callBack(false);
    }
}
