/*
 * Plain weapon catalogue entry linked to a PropertiesWeapon; its isBuy setter performs the
 * purchase and GetStats shows the ammo counts.
 */
using System;

public class WeaponModel2 : IModel
{
    public event Action ChangeModelEvent;
    public event Action NoMoneyEvent;
    public event Action<WeaponsKinds> BuyModelEvent;
    private bool bought = false;
    public bool isBuy
    {
        get
        {
            return bought;
        }
        set
        {
            // A missing PW, a price of zero or less, or short money raises NoMoneyEvent; with
            // enough money but full ammo, nothing is charged and no event fires.
            if (PW != null && price > 0 && PlCtrl.I.ControlMoney.Money >= price)
            {
                if (!PW.FullAmmo)
                {
                    PlCtrl.I.ControlMoney.Money -= price;
                    bought = value;
                    if (bought)
                    {
                        if (ChangeModelEvent != null)
                            ChangeModelEvent();
                        if (BuyModelEvent != null)
                            BuyModelEvent(Kind);
                    }
                }
            }
            else if (NoMoneyEvent != null)
                NoMoneyEvent();
        }
    }

    /// <summary>
    /// Example text: 7 / 30; without PW the caller's string is left as it was.
    /// </summary>
    public void GetStats(ref string outText)
    {
        if (PW != null)
            outText = PW.CurrentCountAmmoInCage + " / " + PW.CountAmmo;
    }
    public int ID = 1;
    public string Name = string.Empty;

    public float Damage = 0.5F, Range = 0.5F, Ammo = 0.2F;
    public int price = 1000, gems = 10;
    public WeaponsSubTypes SubType = WeaponsSubTypes.PISTOLS;
    public WeaponsKinds Kind;
    public bool isLocked = false;
    public PropertiesWeapon PW;
    public int AmmoInCage;
    public int AllAmmo;
}
