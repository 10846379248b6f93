/*
 * Pause-menu weapon picker. After Init gives it the weapon control,
 * OnUpdateUIPanelChooseWeaponInPause syncs every slot button with the weapons the player owns.
 * Releasing a button asks the player's weapon control to choose that weapon type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelChooseWeaponInPause: IPanelElementUI
{
    public UIButtonChooseWeapon[] ButtonsChooseWeaponPanels;
    public UIPointerDownUpElements ButtonsChooseWeaponPanel;

    private WeapScrN weaponControl;

    public void OnUpdateUIPanelChooseWeaponInPause()
    {
        for (int i = 0; i < this.ButtonsChooseWeaponPanels.Length; i++)
        {
            UIButtonChooseWeapon button = this.ButtonsChooseWeaponPanels[i];

            // Fists are always shown and clickable. Every other slot starts dimmed and unclickable
            // and is enabled below only if an owned weapon has its type.
            if (button.TypeButton == WeaponsSubTypes.FISTS)
            {
                button.Set(false, this.weaponControl.CurrentTypeWeapon == WeaponsSubTypes.FISTS, null);
                button.Active(true);
                this.ButtonsChooseWeaponPanel.ActiveClickable((int)WeaponsSubTypes.FISTS, true);
            }
            else
            {
                button.Set(false, false, null);
                button.Active(false);
                this.ButtonsChooseWeaponPanel.ActiveClickable((int)button.TypeButton, false);
            }

            //наличие оружия в слоте
            for (int ii = this.weaponControl.data.AvailableWeapons.Count - 1; ii >= 0; ii--)
            {
                PropertiesWeapon pw = this.weaponControl.data.AvailableWeapons[ii];

                // Button IDs in the group are WeaponsSubTypes values, so the cast maps a slot to
                // its button. The search runs from the end of the list, so the last-listed weapon
                // of a type is shown.
                if (button.TypeButton == pw.SubType)
                {
                    this.ButtonsChooseWeaponPanel.ActiveClickable((int)pw.SubType, true);

                    // Unlimited-ammo weapons get no label; others show clip over total, for
                    // example 5/30.
                    button.Set(!pw.UnlimitAmmo, this.weaponControl.CurrentTypeWeapon == pw.SubType, pw.CurCountAmmoInCage + "/" + pw.CountAmmo);

                    button.Active(true);

                    break;
                }
            }
        }
    }

    private void OnClickChooseWeaponInPause(int id, bool state)
    {
        if (state)
        {
            return;
        }

        PlCtrl.I.ControlWeapon.ChooseWeapon((WeaponsSubTypes)id);
    }

    void Start()
    {
        this.ButtonsChooseWeaponPanel.Callback += OnClickChooseWeaponInPause;
    }

    public void Init(WeapScrN weapon)
    {
        this.weaponControl = weapon;
    }
}
