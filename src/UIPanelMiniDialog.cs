/*
 * A small text panel. Set shows it with text hidden when empty, and Active shows or hides it,
 * always clearing the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMiniDialog: MonoBehaviour
{
    public Text Text;

    public void Set(string text)
    {
        this.Text.enabled = !string.IsNullOrEmpty(text);
        this.Text.text = text;
        this.gameObject.SetActive(true);
    }

    public void Active(bool state)
    {
        this.gameObject.SetActive(state);
        this.Text.enabled = state;
        this.Text.text = string.Empty;
    }
}
