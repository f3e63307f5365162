// The start: the small builders the prefab and scene parts share (a node, a component, a label, a sprite).
using System;
using UnityEngine;

public static class Parts
{
    public static void Prefab(string path, Func<GameObject> build)
    {
        EngineHost.RegisterPrefab(path, build);
    }

    public static GameObject Node(string name, GameObject parent)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
        }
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
}
