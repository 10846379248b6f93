using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanel : MonoBehaviour
{
    public static UIGamePanel I;

    [Header("CarControl")]
    //кнопки для управления машиной
    public GameObject Car;

    public UIPointerDownUpElements ButtonCar;
    public UIPointerDownUpElements ButtonsCarControl;//кнопки быстрого управления машиной: стоп, поворотники...    

    public CarEnterButton CEB;

    //------------------------------------------------------------------------
    [Header("CharControl")]
    //кнопки для управления персонажем
    public GameObject Char;

    public GameObject Aim;

    public UIPointerDownUpElements ButtonsCharControl;

    public ButtonAttack AttackButton;

    public TouchPad LookTouchPad;
    public MobileJoystick MoveJoystick;

    public SniperRifleUI UISniperRiflePanel;

    //------------------------------------------------------------------------
    [Header("MapControl")]
    public UIPointerDownUpElements ButtonMiniMap;

    public GameObject MiniMap;

    public TabButtonsControl InfoGame;

    //------------------------------------------------------------------------
    [Header("MobileControl")]

    //-------------------------------------------------------------------------
    [Header("Misc")]
    //Игровые панели + карта
    public UIPanelPackage PackagesPanel;

    public event Action<bool> Activity;//активация интефейса

    public event Action<bool> ClickButtonAttack;//закрытие панели выбора оружия

    public event Action ClickButtonMiniMap;//нажатие на кнопку миникарты

    void Awake()
    {
        I = this;
    }

    void Start()
    {
        // Start needs PlCtrl.I to be set already, since it subscribes to its CarControl events.
        ButtonsCharControl.Callback += CharControl;
        AttackButton.Button.Callback += AttackControl;
        ButtonMiniMap.Callback += this.OnClickButtonMiniMap;
        PlCtrl.I.CarControl.ActivityVehicle += OnActivityCar;
        this.ButtonCar.Callback += OnClickButtonCar;
        PlCtrl.I.CarControl.SetVeh += OnSetVehicle;

        if (this.InfoGame != null)
        {
            this.InfoGame.OnActive += OnActiveInfoGame;
        }

        GlobalEventInGame.PlayerIsDeath += OnDeathPlayer;
        GlobalEventInGame.PlayerRespawn += OnRespawnPlayer;

        // The enter-car button starts hidden until OnSetVehicle reports a vehicle.
        this.CEB.Active(false);
    }

    void OnDestroy()
    {
        GlobalEventInGame.PlayerIsDeath -= OnDeathPlayer;
        GlobalEventInGame.PlayerRespawn -= OnRespawnPlayer;
    }

    void OnEnable()
    {
        if (this.Activity != null)
        {
            this.Activity(true);
        }
    }

    void OnDisable()
    {
        if (this.Activity != null)
        {
            this.Activity(false);
        }
    }

    void OnDeathPlayer()
    {
        // Hiding the panel also raises Activity(false) through OnDisable.
        DialogViewer.I.Hide();
        this.gameObject.SetActive(false);
    }

    void OnRespawnPlayer()
    {
        this.gameObject.SetActive(true);
    }

    void OnSetVehicle(VechInfN veh)
    {
        this.CEB.Active(veh != null);
    }

    void OnClickButtonCar(int id, bool state)
    {
        // Buttons report true on press and false on release; this one acts only on release.
        if (state)
        {
            return;
        }

        UserInterfaceCallback.OnClickButtonCar();
    }

    void OnActiveInfoGame(int id, bool status)
    {
        // This is InfoGame's OnActive handler, so the panel and InfoGame are never shown together.
        this.gameObject.SetActive(!status);

        if (status && this.ClickButtonMiniMap != null)
        {
            this.ClickButtonMiniMap();
        }
    }

    void OnClickButtonMiniMap(int id, bool state)
    {
        if (state)
        {
            return;
        }

        // Opening InfoGame leads back to OnActiveInfoGame, which hides this panel and raises
        // ClickButtonMiniMap.
        this.InfoGame.Active(true);
    }

    //инициализация состояния интерфейса
    public void Init()
    {
        this.Char.SetActive(true);
        this.Car.SetActive(false);
    }

    void CharControl(int id, bool state)
    {
        if (state)
        {
            return;
        }

        // ID 0 is aim, 1 is crouch and 2 is jump; any other ID is ignored.
        switch (id)
        {
            case 0:
                UserInterfaceCallback.OnClickAim();
                break;

            case 1:
                UserInterfaceCallback.OnClickCrouch();
                break;

            case 2:
                UserInterfaceCallback.OnClickJump();
                break;
        }
    }

    void AttackControl(int id, bool state)
    {
        // Unlike the other buttons, both press and release are forwarded, with the pressed state.
        if (this.ClickButtonAttack != null)
        {
            this.ClickButtonAttack(state);
        }
    }

    public void ChangeWeapon()
    {
    }

    //вздели активность машины
    void OnActivityCar(bool state)
    {
        // In a car, the character controls, package panel and attack buttons are hidden, and the
        // enter button switches its sprite.
        this.Char.SetActive(!state);
        this.Car.SetActive(state);
        this.PackagesPanel.Active(!state);
        this.AttackButton.Button.ActiveAll(!state);
        this.CEB.SetSprite(state);
    }

    public void DeathPlayer()
    {
    }
}
