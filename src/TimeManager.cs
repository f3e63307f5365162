/*
 * Gives the frame time from Time.deltaTime and ignores the caller argument.
 */
using UnityEngine;

public static class TimeManager
{
    public static float DeltaTime(UnityBehaviour caller)
    {
        return Time.deltaTime;
    }
}
