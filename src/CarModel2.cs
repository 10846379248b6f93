/*
 * Plain car catalogue entry whose isBuy setter doubles as the purchase action, charging the
 * player's money and notifying listeners.
 */
using System;

public class CarModel2 : IModel
{
    public event Action ChangeModelEvent;
    public event Action NoMoneyEvent;
    public event Action<CarsKinds> BuyModelEvent;
    private bool bought = false;
    /// <summary>
    /// Assigning charges price only when price is positive and money covers it; otherwise
    /// NoMoneyEvent fires and nothing changes. Example: price 1000 with 1500 money leaves 500,
    /// stores the value, and raises ChangeModelEvent then BuyModelEvent when it is true.
    /// </summary>
    public bool isBuy
    {
        get
        {
            return bought;
        }
        set
        {
            if (price > 0 && PlCtrl.I.ControlMoney.Money >= price)
            {
                PlCtrl.I.ControlMoney.Money -= price;
                bought = value;
                if (bought && ChangeModelEvent != null)
                    ChangeModelEvent();
                if (bought && BuyModelEvent != null)
                    BuyModelEvent(Kind);
            }
            else if (NoMoneyEvent != null)
                NoMoneyEvent();
        }
    }

    public void GetStats(ref string outText)
    {
        outText = string.Empty;
    }
    public int ID = 1;
    public string Name = string.Empty;
    public float Speed = 0.5F, Health = 0.5F, Control = 0.5F;
    public int price = 1000, gems = 10;
    public CarsKinds Kind;
    public bool isLocked = false;
}
