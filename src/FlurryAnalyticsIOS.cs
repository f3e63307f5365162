/// <summary>
/// Satisfies FlurryAnalytics with empty methods, so every call on iOS is accepted and ignored.
/// </summary>
public class FlurryAnalyticsIOS : FlurryAnalytics
{
    public FlurryAnalyticsIOS ()
    {
    }

    public void Init()
    {
    }

    public void LogEvent(string category, string action, string label)
    {
    }

    public void Stop()
    {
    }
}
