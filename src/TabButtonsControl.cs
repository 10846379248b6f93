/*
 * Keeps one tab open at a time. Every TabButton reports presses to CheckPanels, which closes all
 * other tabs and shows the Back image only when a tab other than the first was pressed. Each
 * enable reopens the first tab with Back hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabButtonsControl : IPanelElementUI
{
    [Header("Buttons")]
    public TabButton[] TabButtons;
    private TabButton tmpBtn;
    public Image Back;
    private int count = 0;

    private void Awake()
    {
        Signing();
    }

    private void OnEnable()
    {
        // count is set in Awake; with no buttons there is no first tab to click.
        if (count == 0)
            return;
        TabButtons[0].OnClick();
        Back.enabled = false;
    }

    private void Signing()
    {
        count = TabButtons.Length;
        for (int i = 0; i < count; i++)
        {
            TabButtons[i].ButtonPressed += CheckPanels;
        }
    }

    public void OnClickButtonReload()
    {
        GameController.Instance.RESTART();
    }

    private void CheckPanels(TabButton sender)
    {
        for (int i = 0; i < count; i++)
        {
            tmpBtn = TabButtons[i];
            if (sender != tmpBtn)
            {
                tmpBtn.ClosePanel();
            }
            else
            {
                Back.enabled = (i == 0) ? false : true;
            }
        }
    }
}
