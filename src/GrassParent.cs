using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the root of a level's grass; its children are shown or hidden by the graphics setting.
/// </summary>
[AddComponentMenu("Graphics/GrassParent")]
public class GrassParent : UnityBehaviour
{
    private static bool grassOn = true;
    private static readonly List<GrassParent> parents = new List<GrassParent>();

    public static void Set(bool on)
    {
        grassOn = on;
        foreach (var parent in parents)
        {
            parent.Apply();
        }
    }

    void Awake()
    {
        parents.Add(this);
        Apply();
    }

    void OnDestroy()
    {
        parents.Remove(this);
    }

    void Apply()
    {
        for (int i = 0; i < Transform.childCount; i++)
        {
            Active(Transform.GetChild(i), grassOn);
        }
    }
}
