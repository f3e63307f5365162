/*
 * Extension forms for a Transform or GameObject of the static UnityBehaviour.Active overloads,
 * which they call directly. The Transform form also has a timed overload, and withChildrens is
 * passed through and defaults to true.
 */
using UnityEngine;

/// <summary>
/// The UnityBehaviour.Active helpers in extension form.
/// </summary>
public static class ActiveExtensions
{
    public static void Active(this Transform t, bool isActive, bool withChildrens = true)
    {
        UnityBehaviour.Active(t, isActive, withChildrens);
    }

    public static void Active(this Transform t, bool isActive, float timeOut, bool withChildrens = true)
    {
        UnityBehaviour.Active(t, isActive, timeOut, withChildrens);
    }

    public static void Active(this GameObject g, bool isActive, bool withChildrens = true)
    {
        UnityBehaviour.Active(g, isActive, withChildrens);
    }
}
