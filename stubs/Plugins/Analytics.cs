// Stand-in for the outside analytics service (an event-reporting SDK) that UserAnalytics sends the
// game's messages to, which can't be had here. Nothing leaves the process: every event it is sent
// is recorded in Events, in order.
using System.Collections.Generic;

public static class AnalyticsService
{
    public static readonly List<string> Events = new List<string>();

    public static void ReportEvent(string message)
    {
        Events.Add(message);
    }
}
