/*
 * Shows a modal message with optional main, cancel and accept pictures and texts, and reports
 * which button the player released. SetParameters fills every widget from a
 * UserDialogMessageUIParams and then activates the panel. Button input arrives through the Buttons
 * callback, which is hooked in Awake. A release closes the panel and raises ButtonStatus with true
 * for accept and false for cancel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace UserDialogMessage
{
    public class UserDialogMessageUIParams
    {
        public string main;
        public string cancel;
        public string accept;

        public Sprite mainSprite;
        public Sprite cancelSprite;
        public Sprite acceptSprite;

        public bool isAccept;
        public TypeCancelButton TypeCancel;
    }

    public class UIUserDialogMessage : IPanelElementUI
    {
        public Text MainMessage;
        public Image MainImage;

        public Text CancelMessage;
        public Image CancelImage;

        public Text AcceptMesssage;
        public Image AcceptImage;

        public UIPointerDownUpElements Buttons;

        public Sprite Cancel;
        public Sprite Accept;
        public Sprite Default;

        /// <summary>
        /// These ids must match the indices that Buttons reports and that SetParameters styles: 0
        /// is cancel and 1 is accept.
        /// </summary>
        private const int iCancel = 0,
							iAccept = 1;

        public event Action<bool> ButtonStatus;

        private void Awake()
        {
            Buttons.Callback += OnClickButtonsExtraHelp;
        }

        /// <summary>
        /// Only a callback with state false acts; true is ignored. Active(false) runs before
        /// ButtonStatus is raised, so a handler may reopen the dialog with SetParameters. Any id
        /// other than 0 or 1 closes the panel without raising the event.
        /// </summary>
        private void OnClickButtonsExtraHelp(int id, bool state)
        {
            if (state) return;
            Active(false);
            switch (id) 
            {
			case iCancel:
				if (ButtonStatus != null) ButtonStatus(false);  
				break;
			case iAccept:
				if (ButtonStatus != null) ButtonStatus(true); 
				break; 
			} 
        }

        public void SetParameters(UserDialogMessageUIParams paramets)
        {
            MainMessage.text = paramets.main;
            MainImage.enabled = paramets.mainSprite != null;
            MainImage.sprite = paramets.mainSprite;

            CancelImage.enabled = paramets.cancelSprite != null;
            CancelImage.sprite = paramets.cancelSprite;
            if (string.IsNullOrEmpty(paramets.cancel))
            {
                CancelMessage.enabled = false;
            }
            else
            {
                CancelMessage.enabled = true;
                CancelMessage.text = paramets.cancel;
            }

            // This is only a first value; when isAccept is true the block below decides again. For
            // example, isAccept true with an empty accept string hides the text but still shows
            // the image if a sprite is set.
            AcceptMesssage.enabled = paramets.isAccept;
            AcceptImage.enabled = paramets.acceptSprite != null && paramets.isAccept;
            if (paramets.isAccept)
            {
                if (string.IsNullOrEmpty(paramets.accept))
                {
                    AcceptMesssage.enabled = false;
                }
                else
                {
                    AcceptMesssage.enabled = true;
                    AcceptMesssage.text = paramets.accept;
                }
                // When isAccept is false the accept sprite is left as it was and stays hidden.
                AcceptImage.sprite = paramets.acceptSprite;
            }

            // A disabled accept button is tinted gray but still sends its id, so a release still
            // reports true.
            Buttons.SetColorTriggerSprite(iAccept, paramets.isAccept ? Color.white : Color.gray);
            Buttons.SetTriggerSprite(iCancel, paramets.TypeCancel == TypeCancelButton.Cancel ? Cancel : Default);

            Active(true);
        }
    }

}
