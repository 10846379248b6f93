/*
 * Shows at most one side panel and tints its button; index -1 shows none and tints the map button
 * instead. Enabling the object always resets to the map view, while settings open separately.
 */
using UnityEngine;
using UnityEngine.UI;

public class RPanN : MonoBehaviour 
{
    public GameObject[] Panels;
    public Image[] PanelButtons;
    public Image MapButton;
    public GameObject SettingsPanel;
    private Color clrActive = new Color(0f, 0f, 0f, 0.5f);
    private Color clrInactive = new Color(0f, 0f, 0f, 0f);

    private void Awake()
    {

    }

    private void OnEnable()
    {
        SetPanel(-1);
    }

    private void OnDisable()
    {
    }

    public void SetPanel(int type)
    {
        // Panels
        for (int i = 0; i < Panels.Length; i++)
        {
            Panels[i].SetActive(i == type);
            // PanelButtons must be at least as long as Panels; a null entry only skips tinting.
            if (PanelButtons[i] != null)
            {
                PanelButtons[i].color = i == type ? clrActive : clrInactive;
            }
        }
        MapButton.color = type == -1 ? clrActive : clrInactive;
    }

    public void OpenOrCloseSettings(bool active)
    {
        SettingsPanel.SetActive(active);
    }
}
