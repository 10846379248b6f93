/*
 * Button that swaps to ClickedSprite when pressed and raises ActivateEvent with itself.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SelItByOnclickN : MonoBehaviour
{
    public Button SelfButton;
    public Sprite ClickedSprite, DefaultSprite;
    public event UnityAction<SelItByOnclickN> ActivateEvent;
    /// <summary>
    /// When DefaultSprite is unassigned, the button's sprite at Awake becomes it before the
    /// highlight is cleared; without a Button nothing is set up.
    /// </summary>
    void Awake()
    {
        if (!SelfButton)
            SelfButton = GetComponent<Button>();
        if (SelfButton)
        {
            if (!DefaultSprite)
                DefaultSprite = SelfButton.image.sprite;
            SetForeground(false);
            SelfButton.onClick.AddListener(ActivateForeground);
        }
    }
    /// <summary>
    /// The event fires before the highlight, so a listener that calls SetForeground(false) on this
    /// button is overridden.
    /// </summary>
    void ActivateForeground()
    {
        if (ActivateEvent != null)
            ActivateEvent(this);
        SetForeground(true);
    }
    public void SetForeground(bool active)
    {
        // Without ClickedSprite the sprite is never changed.
        if (SelfButton && ClickedSprite)
        {
            if (active)
                SelfButton.image.sprite = ClickedSprite;
            else
                SelfButton.image.sprite = DefaultSprite;
        }
    }
}
