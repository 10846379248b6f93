/*
 * Shows the mission-failed panel; a null or empty reason hides the text and leaves its old
 * content.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class UIMissionFailedInfo : IPanelElementUI
{
    public Text FailedText;

    public void Set(string text)
    {
        if (this.FailedText.enabled = !string.IsNullOrEmpty(text))
        {
            this.FailedText.text = text;
        }

        this.Active(true);
    }
}
