/*
 * Puts the weapon sprite at index elem onto element 2 of the choose-weapon buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelChooseWeaponInGame: MonoBehaviour
{
    public UIPointerDownUpElements ButtonsChooseWeapon;
    public Text LabelCountAmmoInGame;//счетчик патронов в магазине

    public Sprite[] WeaponSpritesWeapon;

    public void SetSprite(int id, int elem)
    {
        this.ButtonsChooseWeapon.SetVisualImageSprite(2, this.WeaponSpritesWeapon[elem]);
    }
}
