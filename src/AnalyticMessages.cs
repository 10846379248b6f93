/*
 * Sends an analytics user-action message naming the interactive building that was opened.
 */
using UnityEngine;

public class AnalyticMessages
{
    public static void OpenInteractiveBulding(string str)
    {
        UserAnalytics.PushMessageSent("USER_ACTION_EVENTS:{ Open " + str + "} ");
    }
}
