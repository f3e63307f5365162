/*
 * Sends analytics to the Flurry Android SDK through Unity's Java bridge. The constructor finds the
 * current Android activity and the FlurryAgent class. Init and Stop open and close a session on
 * that activity, and LogEvent sends named events in between.
 */
using UnityEngine;

public class FlurryAnalyticsAndroid : FlurryAnalytics
{
    AndroidJavaClass FlurryAgentClass;
    AndroidJavaClass unityPlayerClass;
    AndroidJavaObject currentActivity;
    string appId = "YOUR_FLURRY_API_KEY";

    public FlurryAnalyticsAndroid()
    {
        unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        FlurryAgentClass = new AndroidJavaClass("com.flurry.android.FlurryAgent");
    }

    public void Init()
    {
        FlurryAgentClass.CallStatic("onStartSession", currentActivity, appId);
    }

    public void LogEvent(string category, string action, string label)
    {
        // The three parts are joined into one event name. For example, "UI", "Click" and "Start"
        // become "UI - Click - Start".
        FlurryAgentClass.CallStatic("logEvent", category + " - " + action + " - " + label);
    }

    public void Stop()
    {
        FlurryAgentClass.CallStatic("onEndSession", currentActivity);
    }
}
