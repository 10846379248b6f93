/*
 * Shows bonuses in two fixed pools of BonPan slots, one for InMoment and one for ByTime bonuses.
 * SetAllBonuses walks the dictionary in enumeration order, fills the next free slot of the
 * matching pool, subscribes that slot to the bonus's timer and timeout events, and hides leftover
 * slots. Bonuses beyond a pool's size get no slot. CheckBonuses walks the same order, so each
 * bonus maps to the same slot, and refreshes the take button of inactive bonuses by ad
 * availability.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public class UIBonusesPanel : IPanelElementUI
{
    [Header("Containers")]
    public BonPan[] QuickBonusesContainers;
    public BonPan[] TimeBonusesContainers;

    [Header("Panel and button")]
    public GameObject BonusesMainPanel;

    [Header("Images for bonus containers")]
    public BonusImages[] BonusImagesDictionary;
    
    /// <summary>
    /// Opens the panel only when state is false; a true state leaves it as it is.
    /// </summary>
    public void OnClickPlusButton(int id, bool state)
    {
        if (state == false)
            Active(true);
    }

    public void OnClickCancelButton()
    {
        Active(false);
    }
    
    public void CheckBonuses(Dictionary<int, BonusContainer> bonuses)
    {
        // Slot indices are recomputed here rather than stored, so they match SetAllBonuses only
        // while the dictionary holds the same bonuses in the same order.
        if (bonuses == null || bonuses.Count == 0) return;
        var quickCont = QuickBonusesContainers.Length;
        var timeCont = TimeBonusesContainers.Length;
        var curQuick = 0;
        var curTime = 0;

        foreach (var cbonus in bonuses.Values)
        {
            switch (cbonus.bonusType)
            {
                case BonusType.InMoment:
                    if (curQuick < quickCont)
                    {
                        // Active bonuses are skipped but still take a slot, which keeps later
                        // indices aligned.
                        if (!cbonus.CheckAvailable())
                            QuickBonusesContainers[curQuick].CheckIfAdNoLoaded();

                        curQuick++;
                    }
                    break;
                case BonusType.ByTime:
                    if (curTime < timeCont)
                    {
                        if (!cbonus.CheckAvailable())
                            TimeBonusesContainers[curTime].CheckIfAdNoLoaded();
                        curTime++;
                    }
                    break;
            }
        }
    }

    public void SetAllBonuses(Dictionary<int, BonusContainer> bonuses)
    {
        var quickCont = QuickBonusesContainers.Length;
        var timeCont = TimeBonusesContainers.Length;
        var curQuick = 0;
        var curTime = 0;

        // Example: two InMoment bonuses and one ByTime bonus, with three slots in each pool, fill
        // quick slots 0 and 1 and time slot 0. The loops below then hide quick slot 2 and time
        // slots 1 and 2.
        if (bonuses.Count > 0)
            foreach (var cbonus in bonuses.Values)
            {
                switch (cbonus.bonusType)
                {
                    case BonusType.InMoment:
                        if (curQuick < quickCont)
                        {
                            QuickBonusesContainers[curQuick].Active(true);
                            QuickBonusesContainers[curQuick].SetPanel(cbonus.Name, cbonus.Numbers, GetBonusImageByType(cbonus.Type), cbonus.mainTime, cbonus.ActivateBonus);
                            cbonus.GetBothTimeEvent += QuickBonusesContainers[curQuick].SetTimeSlider;
                            cbonus.TimeIsOutEvent += QuickBonusesContainers[curQuick].SetStartCondition;
                            curQuick++;
                        }
                        break;
                    case BonusType.ByTime:
                        if (curTime < timeCont)
                        {
                            TimeBonusesContainers[curTime].Active(true);
                            // ByTime bonuses pass 0 as the count, so their panel shows no number.
                            TimeBonusesContainers[curTime].SetPanel(cbonus.Name, 0, GetBonusImageByType(cbonus.Type), cbonus.mainTime, cbonus.ActivateBonus);
                            cbonus.GetBothTimeEvent += TimeBonusesContainers[curTime].SetTimeSlider;
                            cbonus.TimeIsOutEvent += TimeBonusesContainers[curTime].SetStartCondition;
                            curTime++;
                        }
                        break;
                }
            }

        if (curQuick < quickCont)
            for (int i = curQuick; i < quickCont; i++)
                QuickBonusesContainers[i].Active(false);

        if (curTime < timeCont)
            for (int i = curTime; i < timeCont; i++)
                TimeBonusesContainers[i].Active(false);
    }

    /// <summary>
    /// Linear search returning the first sprite whose type matches, or null when none does.
    /// </summary>
    private Sprite GetBonusImageByType(GiftType gt)
    {
        for (int i = 0; i < BonusImagesDictionary.Length; i++)
            if (BonusImagesDictionary[i].Type == gt) return BonusImagesDictionary[i].GiftSprite;

        return null;
    }
}
