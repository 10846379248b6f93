/*
 * Cash pickup collected when the player or the player's car enters its trigger. It adds the money
 * to the player's account, shows the amount floating at its screen position, and destroys itself.
 */
using UnityEngine;

/// <summary>
/// money drop from destroyed cars, cash on the ground, etc.
/// </summary>
public class MoneyCash : DropObject {

    public int CountMoney;
    public bool FixMoney;

    public float MultiMin = 0.5f;
    public float MultiMax = 1.5f;

    protected override bool ConditionsTakeDropObject(GameObject sender)
    {
        return TriggerZone.ConditionsEnterPlayerOrPlayerCar(sender);
    }
    protected override void EnterToTrigger(GameObject sender)
    {
        Burn(false);

        // Unless FixMoney is set, the amount is randomized: CountMoney 100 with the default
        // multipliers gives about 50 to 150.
        if(!FixMoney)
            CountMoney = (int)Random.Range(CountMoney * MultiMin, CountMoney * MultiMax);

        // An amount of zero or less is not added, but it is still shown, with false passed as the
        // view's second argument.
        if(CountMoney > 0)
            PlCtrl.I.ControlMoney.Money += CountMoney;

        (Instantiate(PrefabsData.Get("TakenMoneyView"), FreeLookCam.I.cam.WorldToScreenPoint(transform.position), Quaternion.identity) as GameObject)
            .GetComponent<TakenMoneyView>().SetText(CountMoney.ToString(), CountMoney >= 0);

        Destroy(gameObject);
    }
}
