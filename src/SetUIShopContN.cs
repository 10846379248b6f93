/*
 * Drives one category button in the shop UI. Init stores the active and inactive sprites and
 * clears the button; Set fills it from a DataCategory; SetActiveSprite switches the highlight.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SetUIShopContN : MonoBehaviour {
    public Image Button;
    public Text Name;
    public Image Lock;

    private Sprite activeSprite;
    private Sprite deactiveSprite;
    public void Init(Sprite active, Sprite deactive) {
        activeSprite = active;
        deactiveSprite = deactive;

        Lock.enabled = false;
        Name.text = string.Empty;
        Button.sprite = deactive;
    }

    public void Active(Boolean status) {
        // Calls SetActive only when the state actually changes.
        if (gameObject.activeSelf != status) {
            gameObject.SetActive(status);
        }
    }

    public void SetActiveSprite(Boolean state) {
        Button.sprite = state ? activeSprite : deactiveSprite;
    }

    public void Set(DataCategory data) {
        // Set always resets the button to the inactive sprite, so any highlight has to be applied
        // again afterwards.
        Button.sprite = deactiveSprite;
        // An unavailable category ignores clicks and shows the lock icon.
        Button.raycastTarget = data.Available;
        Lock.enabled = !(data.Available);
        Name.text = data.Name;

        Active(true);
    }
}
