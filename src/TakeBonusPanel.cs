/*
 * Shows a bonus offer with text and an optional sprite, then calls Active(false) and reports the
 * player's accept or decline choice through TakeBonusEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TakeBonusPanel : IPanelElementUI
{
    public event UnityAction<bool> TakeBonusEvent;

    [Header("UI")]
    public Text PanelText;
    public Image BonusImage;
    public UIPointerDownUpElements Buttons;
    public GameObject PanelObject;

    void Awake()
    {
        Buttons.Callback += OnClickButtons;
    }

    /// <summary>
    /// Acts only on release (status false): button 0 accepts the bonus, button 1 declines it, and
    /// other ids are ignored.
    /// </summary>
    void OnClickButtons(int id, bool status)
    {
        if (status) return;
        switch (id)
        {
            case 0: TakeBonus(true); break;
            case 1: TakeBonus(false); break;
        }
    }

    public void ShowPanel(string bonusText, Sprite bonusSprite, UnityAction callback = null)
    {
        PanelText.text = bonusText;
        // The image shows the sprite when one is given and is hidden otherwise.
        if (BonusImage)
        {
            if (bonusSprite)
            {
                BonusImage.enabled = true;
                BonusImage.sprite = bonusSprite;
            }
            else BonusImage.enabled = false;
        }
        if (!PanelObject.activeSelf)
            Active(true);
    }

    void TakeBonus(bool status)
    {
        Active(false);
        if (TakeBonusEvent != null)
            TakeBonusEvent.Invoke(status);
    }
}
