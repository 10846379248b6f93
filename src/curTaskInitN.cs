/*
 * Holds the references for a task details panel: NPC name, mission text, progress, time and gift
 * fields. Its only behaviour is setting a private flag the first time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class curTaskInitN : MonoBehaviour
{
    [Header ("UI:")]
    public Text NameNPCText;
    public Text MissionText;
    public Text DescriptionText;
    public Image MissionIcon;
    public Slider MissionProgressSlider;
    public Text MissionProgressText;
    public Text MissionTimeText;

    [Header("Gifts panel:")]
    public Text MoneyGiftText;
    public Text AmmoGiftText;
    public Image WeaponGiftImage;

    [Header("Sprites:")]
    public Sprite[] MissionSprites;

    private bool itQuestStartN;

    void Awake()
    {
    }

    void OnEnable() 
    {
        // The flag stays true for the life of the component, so later enables change nothing.
        if (!itQuestStartN)
        { 
            itQuestStartN = true;
        }
    }
}
