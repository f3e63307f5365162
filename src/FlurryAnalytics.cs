/*
 * Interface for an analytics backend: initialize, log events by category, action and label, and
 * stop.
 */
using UnityEngine;

public interface FlurryAnalytics
{
    void Init();

    void LogEvent(string category, string action, string label);

    void Stop();
}
