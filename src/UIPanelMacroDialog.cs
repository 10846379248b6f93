/*
 * Shows a dialog line with an optional icon through the base Active. A null or empty text, or a
 * null sprite, hides that part.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMacroDialog: IPanelElementUI
{
    public UIPointerDownUpElements SkipButton;
    public Image Icon;
    public Text Text;

    public void Set(string text, Sprite sprite = null)
    {
        this.Text.enabled = !string.IsNullOrEmpty(text);
        this.Text.text = text;

        this.Icon.enabled = (sprite != null);
        this.Icon.sprite = sprite;

        this.Active(true);
    }
}
