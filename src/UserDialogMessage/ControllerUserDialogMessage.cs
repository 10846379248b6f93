using System;
using UnityEngine;

namespace UserDialogMessage
{
    /// <summary>
    /// Opens UIUserDialogMessage with a dialog's parameters and runs the dialog's OnAccept or
    /// OnCancel when the player answers. A new dialog replaces an open one and its callbacks.
    /// </summary>
    public class ControllerUserDialogMessage : MonoBehaviour
    {
        public static ControllerUserDialogMessage I;

        public UIUserDialogMessage UIDialog;

        private UserDialogMessageControllerParams current;

        private void Awake()
        {
            I = this;
            UIDialog.ButtonStatus += OnButtonStatus;
        }

        public void SetUserDialogMessage(UserDialogMessageControllerParams parameters)
        {
            current = parameters;
            UIDialog.SetParameters(parameters.UIParams);
        }

        /// <summary>
        /// The death dialog: accept continues after an ad, cancel restarts.
        /// </summary>
        public void OnDeathPlayer(Action continueAction, Action restartAction)
        {
            SetUserDialogMessage(new UserDialogMessageControllerParams
            {
                UIParams = new UserDialogMessageUIParams()
                {
                    main = StaticData.RUL ? "ВЫ ПОГИБЛИ" : "YOU ARE DEAD",
                    accept = StaticData.RUL ? "Продолжить" : "Continue",
                    cancel = StaticData.RUL ? "Заново" : "Restart",
                    acceptSprite = SpriteData.I.AdVideoWatch,
                    cancelSprite = SpriteData.I.Restart,

                    isAccept = true,
                    TypeCancel = TypeCancelButton.Red
                },

                OnAccept = continueAction,
                OnCancel = restartAction
            });
        }

        /// <summary>
        /// The dialog is closed before this runs, so a callback may open the next one.
        /// </summary>
        private void OnButtonStatus(bool accepted)
        {
            UserDialogMessageControllerParams answered = current;
            current = null;
            if (answered == null)
                return;

            Action action = accepted ? answered.OnAccept : answered.OnCancel;
            if (action != null)
                action();
        }
    }
}
