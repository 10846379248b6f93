using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bonuses offered for watching an ad: money, a health refill and an armor refill. PlusButton
/// opens the bonuses panel; a taken bonus waits out its time (seconds) before it is offered again.
/// </summary>
public class BonCotrlScrN : MonoBehaviour
{
    public static BonCotrlScrN Instance;

    public UIPointerDownUpElements PlusButton;
    public UIBonusesPanel BonusesPanel;

    public int MoneyBonus = 1000;
    public int MoneyTime = 300;
    public int HealthTime = 120;
    public int ArmorTime = 120;

    private Dictionary<int, BonusContainer> bonuses = new Dictionary<int, BonusContainer>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        PlusButton.Callback += BonusesPanel.OnClickPlusButton;

        AddBonus(new BonusContainer(StaticData.RUL ? "Деньги" : "Money", GiftType.Money, BonusType.InMoment, MoneyBonus, GiveMoney), MoneyTime);
        AddBonus(new BonusContainer(StaticData.RUL ? "Здоровье" : "Health", GiftType.Health, BonusType.InMoment, 0, GiveHealth), HealthTime);
        AddBonus(new BonusContainer(StaticData.RUL ? "Броня" : "Armor", GiftType.Armor, BonusType.InMoment, 0, GiveArmor), ArmorTime);

        BonusesPanel.SetAllBonuses(bonuses);
        BonusesPanel.CheckBonuses(bonuses);

        InvokeRepeating("Tick", 1f, 1f);
    }

    void AddBonus(BonusContainer bonus, int time)
    {
        bonus.SetTime(time);
        bonuses.Add((int)bonus.Type, bonus);
    }

    /// <summary>
    /// Once a second: taken bonuses count their time, and the others offer their ad button only
    /// while an ad can be shown.
    /// </summary>
    void Tick()
    {
        foreach (BonusContainer bonus in bonuses.Values)
        {
            bonus.CheckState();
        }
        BonusesPanel.CheckBonuses(bonuses);
    }

    void GiveMoney()
    {
        PlCtrl.I.ControlMoney.Money += MoneyBonus;
    }

    void GiveHealth()
    {
        PlScrN.Info.LifeControl.SetMaxHP();
    }

    void GiveArmor()
    {
        PlScrN.Info.LifeControl.SetMaxARMOR();
    }
}
