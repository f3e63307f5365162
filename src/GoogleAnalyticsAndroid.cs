/*
 * Sends events, screen views and exceptions to Google Analytics on Android through Unity's Java
 * bridge. The constructor gets the current activity and the EasyTracker instance. Init starts
 * activity tracking and gets the tracker. Each log call uses that tracker and then dispatches at
 * once.
 */
using UnityEngine;

public class GoogleAnalyticsAndroid : GoogleAnalytics
{
    /// <summary>
    /// EasyTrackerInstance handles activity start, stop and dispatch, while easyTracker records the
    /// hits. easyTracker is assigned only in Init on Android, so the log methods need Init to have
    /// run first.
    /// </summary>
    AndroidJavaObject EasyTrackerInstance;
    AndroidJavaObject easyTracker;
    AndroidJavaClass unityPlayerClass;
    AndroidJavaClass EasyTrackerClass;
    AndroidJavaObject currentActivity;

    public GoogleAnalyticsAndroid()
    {
        unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        EasyTrackerClass = new AndroidJavaClass("com.google.analytics.tracking.android.EasyTracker");
        EasyTrackerInstance = EasyTrackerClass.CallStatic<AndroidJavaObject>("getInstance");
    }

    public void Init()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        EasyTrackerInstance.Call("activityStart", currentActivity); 
        easyTracker = EasyTrackerClass.CallStatic<AndroidJavaObject>("getTracker");
    }

    public void LogEvent(string category, string action, string label, long opt_value)
    {
        // The value is passed as a java.lang.Long object rather than a primitive, and its Java
        // reference is released right after the call.
        AndroidJavaObject boxedValue = new AndroidJavaObject("java.lang.Long", opt_value);
        easyTracker.Call("trackEvent", category, action, label, boxedValue);
        boxedValue.Dispose();
        EasyTrackerInstance.Call("dispatch");
    }

    public void LogScreen(string screen)
    {
        // Adds a platform suffix, so "Menu" is sent as "Menu - Android".
        easyTracker.Call("trackView", screen + " - Android");
        EasyTrackerInstance.Call("dispatch");
    }

    public void LogException(string message, bool fatal)
    {
        easyTracker.Call("trackException", message, fatal);
        EasyTrackerInstance.Call("dispatch");
    }

    public void Stop()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        EasyTrackerInstance.Call("activityStop", currentActivity);
    }
}
