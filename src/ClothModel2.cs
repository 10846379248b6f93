/*
 * Plain clothing catalogue entry whose isBuy setter performs the purchase, charging money and
 * reporting the kind and subtype to listeners.
 */
using System;

public class ClothModel2 : IModel
{
    public event Action ChangeModelEvent;
    public event Action NoMoneyEvent;
    public event Action<ClothKinds, ClothesSubTypes> BuyModelEvent;
    public bool isDressed = false;
    private bool bought = false;
    /// <summary>
    /// Money is deducted only for a positive price the player can cover, else NoMoneyEvent fires.
    /// Example: price 1000 with 2500 money leaves 1500; a true value then raises ChangeModelEvent
    /// followed by BuyModelEvent(Kind, SubType).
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
                if (bought)
                {
                    if (ChangeModelEvent != null)
                        ChangeModelEvent();
                    if (BuyModelEvent != null)
                        BuyModelEvent(Kind, SubType);
                }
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

    public string Description = "Description text";
    public int price = 1000, gems = 10;
    public ClothesSubTypes SubType;
    public ClothKinds Kind;
    public bool isLocked = false;
}
