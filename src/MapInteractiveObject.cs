/*
 * On zone entry, hands this building's Type and ID to CtrlGoToBild with a callback that reports
 * the opening to analytics.
 */
using System;

public class MapInteractiveObject : TriggerZone
{
    public ObjectType Type;
    public int ID;
    protected void Awake()
    {
        Enter += EnterToZone;
    }
    private void AnalyticMessage()
    {
        AnalyticMessages.OpenInteractiveBulding(Type.ToString());
    }
    protected virtual void EnterToZone()
    {
        if (CtrlGoToBild.I)
            CtrlGoToBild.I.EnterToInteractive(Type, ID, AnalyticMessage);
    }
}
