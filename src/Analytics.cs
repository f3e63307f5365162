/*
 * Static facade that picks platform analytics backends once and forwards each logging call to
 * whichever of them exist. The static constructor creates Google and Flurry implementations for
 * Android or iPhone; on any other platform both fields stay null. After that, Init, the Log
 * methods and Stop null-check each backend, call it, and warn through the Unity log when the one
 * they rely on is missing.
 */
using UnityEngine;

public class Analytics
{
    static GoogleAnalytics googleAnalytics;
    static FlurryAnalytics flurryAnalytics;

    /// <summary>
    /// Runs once, before the first use of any static member. Outside Android and iPhone nothing is
    /// assigned, so every public method only checks for null and at most logs a warning.
    /// </summary>
    static Analytics()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            googleAnalytics = new GoogleAnalyticsAndroid();
            flurryAnalytics = new FlurryAnalyticsAndroid();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            googleAnalytics = new GoogleAnalyticsIOS();
            flurryAnalytics = new FlurryAnalyticsIOS();
        }
    }

    public static void Init()
    {
        if (googleAnalytics != null)
        {
            googleAnalytics.Init();
        }
        if (flurryAnalytics != null)
        {
            flurryAnalytics.Init();
        }
    }

    /// <summary>
    /// opt_value reaches only the Google backend, and Flurry gets category, action and label alone.
    /// The warning depends solely on whether Flurry exists, so it can appear even after Google has
    /// logged the event.
    /// </summary>
    public static void LogEvent(string category, string action, string label, long opt_value = 0)
    {
        if (googleAnalytics != null)
        {
            googleAnalytics.LogEvent(category, action, label, opt_value);
        }
        if (flurryAnalytics != null)
        {
            flurryAnalytics.LogEvent(category, action, label);
        }
        else
        {
            Debug.LogWarning("Warning: can't LogEvent cause no implementation of analytics service is available");
        }
    }

    /// <summary>
    /// Exceptions go only to the Google backend. Flurry is never told of them.
    /// </summary>
    public static void LogException(string message, bool fatal)
    {
        if (googleAnalytics != null)
        {
            googleAnalytics.LogException(message, fatal);
        }
        else
        {
            Debug.LogWarning("Warning: can't LogEvent cause no implementation of analytics service is available");
        }
    }

    /// <summary>
    /// Screen views are likewise sent only to Google.
    /// </summary>
    public static void LogScreen(string screen)
    {
        if (googleAnalytics != null)
        {
            googleAnalytics.LogScreen(screen);
        }
        else
        {
            Debug.LogWarning("Warning: can't LogScreen cause no implementation of analytics service is available");
        }
    }

    public static void Stop()
    {
        if (googleAnalytics != null)
        {
            googleAnalytics.Stop();
        }
        if (flurryAnalytics != null)
        {
            flurryAnalytics.Stop();
        }
    }
}
