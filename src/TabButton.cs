using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab of TabButtonsControl: a click opens its panel and reports the tab, so the control can
/// close the others.
/// </summary>
public class TabButton : MonoBehaviour
{
    public GameObject Panel;

    public event Action<TabButton> ButtonPressed;

    void Awake()
    {
        Button button = GetComponent<Button>();
        if (button)
            button.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        Panel.SetActive(true);
        if (ButtonPressed != null)
            ButtonPressed(this);
    }

    public void ClosePanel()
    {
        Panel.SetActive(false);
    }
}
