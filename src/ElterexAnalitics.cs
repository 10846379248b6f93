/*
 * Reports mini-mission events to analytics as strings such as "MiniMission 3 COMPLETE" and shows
 * an ad after a completion or a failure. The static counter is shared by every instance and rises
 * only on a start. Once it reaches MaxCount, the next check unbinds the handlers and destroys the
 * component. On destruction, a mission still in the START state is reported as ABANDONED.
 */
using UnityEngine;
using OSM;

public class ElterexAnalitics : MonoBehaviour
{
    public static int osmNumMussion;

    private const int MaxCount = 5;
    private State curState;

    private enum State
    {
        NONE,
        START,
        COMPLETE,
        CANCEL,
        FAIL,
        ABANDONED
    }

    private void Start()
    {
        if (!Check())
            Bind(true);
    }

    private void Remove()
    {
        Bind(false);
        Destroy(this, 1f);
    }

    /// <summary>
    /// This has a side effect: at or past the limit it calls Remove as well as returning true.
    /// </summary>
    private bool Check()
    {
        if (osmNumMussion >= MaxCount)
            Remove();

        return osmNumMussion >= MaxCount;
    }

    /// <summary>
    /// Bind always unsubscribes first, so calling Bind(true) twice never leaves any handler
    /// attached twice.
    /// </summary>
    private void Bind(bool state)
    {
        OSMMissionControl.MissionStart -= SendStart;
        OSMMissionControl.MissionFail -= SendFail;
        OSMMissionControl.MissionCancel -= SendCancel;
        OSMMissionControl.MissionComplete -= SendComplete;

        if (state)
        {
            OSMMissionControl.MissionStart += SendStart;
            OSMMissionControl.MissionFail += SendFail;
            OSMMissionControl.MissionCancel += SendCancel;
            OSMMissionControl.MissionComplete += SendComplete;
        }
    }

    private void SendStart(OSMMissionInfo d)
    {
        if (Check())
            return;

        // Later messages for the same mission reuse this number, because only a start increments
        // it.
        osmNumMussion++;
        curState = State.START;
        SendMessage();
    }

    private void SendMessage()
    {
        string s = string.Format("MiniMission {0} {1}", osmNumMussion, curState);
        UserAnalytics.PushMessageSent(s);
    }

    private void ShowAD()
    { 
        AdGenerator.I.ShowAnyAD();
    }

    private void SendCancel()
    {
        if (Check())
            return;

        curState = State.CANCEL;
        SendMessage();
    }

    private void SendComplete(OSMMissionInfo d)
    {
        if (Check())
            return;

        curState = State.COMPLETE;
        SendMessage();
        ShowAD();
    }

    private void SendFail()
    {
        if (Check())
            return;

        curState = State.FAIL;
        SendMessage();
        ShowAD();
    }

    private void OnDestroy()
    {
        Bind(false);
        if (Check())
            return;

        if (curState == State.START)
        {
            curState = State.ABANDONED;
            SendMessage();
        }
    }
}
