/*
 * Loads helicopter prefabs from Resources on first request and caches them in a static dictionary
 * keyed by name, so later requests skip the load. Each known name maps to a fixed path under
 * Prefabs/Helicopters. An unknown name logs an error and returns null without adding a cache
 * entry. The result is the loaded prefab asset rather than a scene instance, so it has to be
 * instantiated before it appears in a scene. The cache is static and lasts for the whole run.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelicopterModelHelper
{
    static Dictionary<HelicopterName, GameObject> LoadedModels = new Dictionary<HelicopterName, GameObject>();

    public static GameObject GetHelicopterModel(HelicopterName name)
    {

        // A cache hit returns whatever was stored. When Resources.Load found nothing, the null
        // result was cached too, so later calls return null without logging.
        if (LoadedModels.ContainsKey(name))
            return LoadedModels[name];


        switch (name)
        {
            case HelicopterName.Apache:
                {
                    GameObject apache = Resources.Load("Prefabs/Helicopters/Apache") as GameObject;
                    // The check above keeps the key absent here, so Add does not throw for a
                    // duplicate.
                    LoadedModels.Add(name, apache);
                    return apache;
                }
            case HelicopterName.AS332:
                {
                    GameObject as332 = Resources.Load("Prefabs/Helicopters/AS-332") as GameObject;
                    LoadedModels.Add(name, as332);
                    return as332;
                }
            case HelicopterName.CH14:
                {
                    GameObject ch14 = Resources.Load("Prefabs/Helicopters/CH-14") as GameObject;
                    LoadedModels.Add(name, ch14);
                    return ch14;
                }
            case HelicopterName.Comanche:
                {
                    GameObject comanche = Resources.Load("Prefabs/Helicopters/Comanche") as GameObject;
                    LoadedModels.Add(name, comanche);
                    return comanche;
                }
            case HelicopterName.CSH:
                {
                    GameObject csh = Resources.Load("Prefabs/Helicopters/CSH") as GameObject;
                    LoadedModels.Add(name, csh);
                    return csh;
                }
            case HelicopterName.Ka52:
                {
                    GameObject ka52 = Resources.Load("Prefabs/Helicopters/Ka52") as GameObject;
                    LoadedModels.Add(name, ka52);
                    return ka52;
                }
            case HelicopterName.Ka58:
                {
                    GameObject ka58 = Resources.Load("Prefabs/Helicopters/Ka58") as GameObject;
                    LoadedModels.Add(name, ka58);
                    return ka58;
                }
        }
        Debug.LogError("Error, given name \"" + name + "\" has no known prefabs");
        return null;
    }
}
