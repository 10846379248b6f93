using UnityEngine;

/// <summary>
/// A pickup lying in the world, taken when an object passing ConditionsTakeDropObject enters its
/// trigger. Burn(true) starts its life: it disappears LifeTime seconds later unless taken first.
/// </summary>
public class DropObject : TriggerElement
{
    public float LifeTime = 15f;

    public DropObject()
    {
        Conditions = ConditionsTakeDropObject;
    }

    public void Burn(bool state)
    {
        CancelInvoke("BurnOut");
        if (state)
            Invoke("BurnOut", LifeTime);
    }

    private void BurnOut()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// By default only the player on foot takes a pickup.
    /// </summary>
    protected virtual bool ConditionsTakeDropObject(GameObject sender)
    {
        CharAbout player = PlScrN.Info;
        return player != null && sender == player.GO;
    }
}
