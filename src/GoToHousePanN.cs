/*
 * Singleton confirmation panel for entering a building. OpenPanel shows it with a Russian or
 * English question chosen by StaticData.RUL and stores the building type. The enter button hides
 * the panel and, when a DatCtrlMngr is assigned, raises ApplyHousePanelEvent and logs an analytics
 * message. The exit button hides the panel and raises CancelHousePanelEvent. Listeners such as
 * BildTutor subscribe to these events for each opening and remove themselves afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GoToHousePanN : MonoBehaviour
{
    public EnterToBuildingPanelUI EnterPanelUI;
    public DatCtrlMngr DCManager;


    public Button EnterButton;
    public Button ExitButton;
    public Text EnterPanelText;
    private ObjectType Type;
    private int nameID;
    private Dictionary<ObjectType, string[]> Translations;

    public static GoToHousePanN Instance { get; private set; }

    private void Awake()
    {
        // The first instance becomes Instance; any later copy destroys its game object.
        if (!Instance)
            Instance = this;
        else
            Destroy(gameObject);

        if (EnterPanelUI)
        {
            EnterPanelUI.Active(false);
        }
    }

    void Start()
    {
        InitTranslations();
        EnterButton.onClick.AddListener(EnterToHouse);
        ExitButton.onClick.AddListener(ClosePanel);
    }

    public event UnityAction ApplyHousePanelEvent;
    public event UnityAction CancelHousePanelEvent;

    public void OpenPanel(ObjectType type, int id)
    {
        if (EnterPanelUI)
        {
            EnterPanelUI.Active(true);
            if (EnterPanelText)
            {
                // Index 0 holds the Russian text and index 1 the English; a type with no entry in
                // Translations throws KeyNotFoundException.
                EnterPanelText.text = StaticData.RUL ? Translations[type][0] : Translations[type][1];
            }

            Type = type;
            nameID = id;
        }
    }

    void EnterToHouse()
    {
        EnterPanelUI.Active(false);

        // Without DCManager, the panel closes but no apply event or analytics message follows.
        if (DCManager)
        {
            if (ApplyHousePanelEvent != null)
            {
                ApplyHousePanelEvent();
            }

            UserAnalytics.PushMessageSent("USER_ACTION_EVENTS:{ Open " + Type.ToString() + " }");

        }
    }

    void ClosePanel()
    {
        nameID = -1;
        EnterPanelUI.Active(false);
        if (CancelHousePanelEvent != null)
        {
            CancelHousePanelEvent();
        }
    }

    private void InitTranslations()
    {
        Translations = new Dictionary<ObjectType, string[]>
        {
            { ObjectType.CARS_SHOP, new[] { "ВЫ ХОТИТЕ ЗАЙТИ В АВТОМАГАЗИН?", "DO YOU WANT TO ENTER CARS SHOP?" } },
            { ObjectType.CLOTHES_SHOP, new[] { "ВЫ ХОТИТЕ ЗАЙТИ В МАГАЗИН ОДЕЖДЫ?", "DO YOU WANT TO ENTER CLOTHES SHOP?" } },
            { ObjectType.WEAPON_SHOP, new[] { "ВЫ ХОТИТЕ ЗАЙТИ В ОРУЖЕЙНУЮ?", "DO YOU WANT TO ENTER WEAPON SHOP?" } }
        };
    }
}
