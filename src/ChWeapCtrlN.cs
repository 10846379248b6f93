using System;
using UnityEngine;

/// <summary>
/// The in-game buttons that switch the player's weapon (0 previous, 1 next), and the news of the
/// sniper rifle being taken in hand (SniperRifleOn) or put away (SniperRifleOff).
/// </summary>
public class ChWeapCtrlN : MonoBehaviour
{
    public static ChWeapCtrlN Instance;

    public UIPointerDownUpElements ButtonsChooseWeapon;

    public event Action SniperRifleOn;
    public event Action SniperRifleOff;

    private bool buttonsActive;
    private bool sniperRifle;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        ActiveButtonsCallback(true);
    }

    /// <summary>
    /// While off, the buttons do not switch weapons.
    /// </summary>
    public void ActiveButtonsCallback(bool state)
    {
        if (buttonsActive == state || ButtonsChooseWeapon == null)
            return;
        buttonsActive = state;
        if (state)
            ButtonsChooseWeapon.Callback += OnClickButton;
        else
            ButtonsChooseWeapon.Callback -= OnClickButton;
    }

    private void OnClickButton(int id, bool state)
    {
        // Acts on release.
        if (state)
            return;
        if (id == 0)
            PlCtrl.I.ControlWeapon.ChoosePrevSubTypeWeapon();
        else if (id == 1)
            PlCtrl.I.ControlWeapon.ChooseNextSubTypeWeapon();
    }

    /// <summary>
    /// The weapon may be changed from anywhere (buttons, pause panel, missions), so the sniper
    /// rifle is looked for every frame.
    /// </summary>
    private void Update()
    {
        WeapScrN weapon = PlCtrl.I != null ? PlCtrl.I.ControlWeapon.Weapon : null;
        bool isSniper = weapon != null && weapon.CurrentTypeWeapon == WeaponsSubTypes.SNIPER_RIFLES;
        if (isSniper == sniperRifle)
            return;
        sniperRifle = isSniper;
        if (isSniper)
        {
            if (SniperRifleOn != null)
                SniperRifleOn();
        }
        else if (SniperRifleOff != null)
        {
            SniperRifleOff();
        }
    }
}
