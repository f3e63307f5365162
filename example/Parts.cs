// The start: the small builders the prefab and scene parts share (a node, a component, a label, a sprite,
// a button, an effect).
using System;
using UnityEngine;

public static class Parts
{
    public static void Prefab(string path, Func<GameObject> build)
    {
        EngineHost.RegisterPrefab(path, build);
    }

    // A node at localPosition; under a parent, it takes the parent's layer.
    public static GameObject Node(string name, GameObject parent, Vector3 localPosition = default(Vector3))
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.layer = parent.layer;
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = localPosition;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    // A label; with a key (empty for one the code sets) it also gets a UILocalize.
    public static UILabel Label(string name, GameObject parent, string key)
    {
        var label = Add<UILabel>(Node(name, parent));
        if (key != null)
        {
            Add<UILocalize>(label.gameObject).key = key;
        }
        return label;
    }

    public static T Sprite<T>(string name, GameObject parent, string spriteName) where T : UISprite
    {
        var sprite = Add<T>(Node(name, parent));
        sprite.spriteName = spriteName;
        return sprite;
    }

    // A button with a collider and a label; with a function, a UIButtonMessage calls it on target.
    public static BoxCollider Button(string name, GameObject parent, GameObject target, string function, string key)
    {
        var go = Node(name, parent);
        var collider = Add<BoxCollider>(go);
        if (function != null)
        {
            Button(go, target, function);
        }
        Label("Label", go, key);
        return collider;
    }

    // Makes an object a button: a UIButtonMessage calls the function on target.
    public static void Button(GameObject button, GameObject target, string function)
    {
        var message = Add<UIButtonMessage>(button);
        message.target = target;
        message.functionName = function;
    }

    // A particle effect played once for duration seconds, with a T; on go, or on a new node.
    public static GameObject Effect<T>(string name, float duration, GameObject go = null) where T : Component
    {
        go = go ?? Node(name, null);
        var particles = Add<ParticleSystem>(go);
        particles.duration = duration;
        particles.loop = false;
        Add<T>(go);
        return go;
    }
}
