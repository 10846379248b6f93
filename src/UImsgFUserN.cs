/*
 * Shows a player message either as plain text or as text with an icon, switching which text and
 * icon are visible by message type.
 */
using UnityEngine;
using UnityEngine.UI;

public enum TypeMessageForUser
{
    Message = 0,
    MessageWithIcon = 1
}

public class UImsgFUserN : MonoBehaviour
{
    [Header("UI")]
    public Text OnlyMessage;
    [Header("UI")]
    public Text MessageWithIcon;
    public Image Icon;
    public GameObject PanelObject;
    public UIPointerDownUpElements Button;
    private bool __isInit = false;
    private bool isActive = false;

    /// <summary>
    /// The first call always applies the state because __isInit starts false; later calls skip
    /// SetActive when the state is unchanged.
    /// </summary>
    public void Active(bool state)
    {
        if (isActive == state && __isInit) return;
        __isInit = true;
        isActive = state;
        gameObject.SetActive(state);
    }

    public void SetParameters(string panelText, TypeMessageForUser type = TypeMessageForUser.Message)
    {
        // Only the text for the chosen type stays enabled, and the icon follows the icon text, so
        // a plain Message hides the icon.
        OnlyMessage.enabled = (type == TypeMessageForUser.Message);
        MessageWithIcon.enabled = (type == TypeMessageForUser.MessageWithIcon);
        Icon.enabled = MessageWithIcon.enabled;

        switch (type)
        {
            case TypeMessageForUser.Message:
                OnlyMessage.text = panelText; break;
            case TypeMessageForUser.MessageWithIcon:
                MessageWithIcon.text = panelText; break;
        }
        Active(true);
    }
}
