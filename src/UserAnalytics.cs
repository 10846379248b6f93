/// <summary>
/// Sends the game's analytics messages to the analytics service.
/// </summary>
public static class UserAnalytics
{
    public static void PushMessageSent(string message)
    {
        AnalyticsService.ReportEvent(message);
    }
}
