using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Animates a money label toward the player's balance: a change from ControlMoney sets a target and
/// a step size, and a coroutine moves the shown value one step every Speed seconds, while isEnd
/// keeps a second counter from starting.
/// </summary>
public sealed class MoneyUILabel : FreeMonoBehaviourTemplate {

    public Text moneyLabelText;

    int currMoney;

    int targetMoney;

    public float Speed = 0.1f;

    int stepMoney;

    bool isEnd = true;
    YieldInstruction yi_stepDelay;

    private enum CashStep
    {
        ONES = 1,
        DECIMAL = 10,
        HUNDREDS = 100,
        THOUSANDS = 1000,
        TENTHOUSANDS = 10000
    }

    public override void InitStart()
    {        
        // The wait is built once here, so a later change to Speed has no effect.
        yi_stepDelay = new WaitForSeconds(Speed);
        Active();
    }

    public override void SetEnable()
    {
        Active();
    }

    public override void SetDisable()
    {
        StopAllCoroutines();
        isEnd = true;
        // Active subscribes again on the next enable.
        if (PlCtrl.I != null)
            PlCtrl.I.ControlMoney.Change -= ChangeValue;
    }

    void Active()
    {
        PlCtrl.I.ControlMoney.Change += ChangeValue;
        targetMoney = PlCtrl.I.ControlMoney.Money;

        // On the first run stepMoney is still 0, so the coroutine's loop is skipped and the label
        // jumps straight to the balance.
        if (isEnd && currMoney != targetMoney)
        {
            StartCoroutine(ChangeCash());
        }
        else if (currMoney == targetMoney)
        {
            moneyLabelText.text = targetMoney.ToString();
        }
    }

    void ChangeValue(int value)
    {
        targetMoney = value;

        if (targetMoney - currMoney == 0)
            return;

        // The step is the largest power of ten up to 1000 that does not exceed the size of the
        // difference, e.g. 2530 gives 1000 and 45 gives 10; a running counter picks up a new step
        // at once.
        stepMoney = CalculateStep(targetMoney - currMoney);

        if (isEnd && stepMoney != 0)
        {
            StartCoroutine(ChangeCash());
        }
    }

    int CalculateStep(int value)
    {
        if (value < 0)
        {
            value = -value;
        }

        if (value >= 1000)
            return (int)CashStep.THOUSANDS;
        if (value >= 100)
            return (int)CashStep.HUNDREDS;
        if (value >= 10)
            return (int)CashStep.DECIMAL;
        if (value >= 1)
            return (int)CashStep.ONES;

        return 0;
    }

    IEnumerator ChangeCash()
    {
        isEnd = false;

        // Stops before overshooting: from 0 to 2530 with step 1000 it shows 1000, then 2000, then
        // sets 2530 exactly.
        while ((stepMoney > 0 && currMoney + stepMoney < targetMoney) || (stepMoney < 0 && currMoney + stepMoney > targetMoney))
        {
            currMoney += stepMoney;

            moneyLabelText.text = currMoney.ToString();
            yield return yi_stepDelay;

        }

        currMoney = targetMoney;
        moneyLabelText.text = currMoney.ToString();
        isEnd = true;
    }
}
