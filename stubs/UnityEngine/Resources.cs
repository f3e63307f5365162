// Stand-in for Unity 4's UnityEngine API (not the engine): Resources (registered prefabs, else files under Resources/).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] Text = { ".xml", ".txt", ".bytes" };
        static readonly string[][] Art =
        {
            new[] { ".ogg", ".wav", ".mp3" }, new[] { ".mat" }, new[] { ".png" }
        };
        static readonly Type[] ArtTypes = { typeof(AudioClip), typeof(Material), typeof(Texture2D) };

        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type type)
        {
            bool isComponentType = type != null && typeof(Component).IsAssignableFrom(type);
            if (EngineHost.prefabs.ContainsKey(path) && (type == null || type.IsAssignableFrom(typeof(GameObject)) || isComponentType))
                return isComponentType ? EngineHost.Prefab(path).GetComponent(type) : EngineHost.Prefab(path);
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var name = Path.GetFileName(path);
            foreach (var ext in Text)
            {
                if (File.Exists(file + ext) && Wants(type, typeof(TextAsset)))
                    return new TextAsset { objName = name, data = File.ReadAllBytes(file + ext) };
            }
            for (int i = 0; i < Art.Length; i++)
            {
                foreach (var ext in Art[i])
                    if (File.Exists(file + ext) && Wants(type, ArtTypes[i])) return Blank(ArtTypes[i], name);
            }
            // Unlike Unity, which returns null for a missing asset, a concrete non-component
            // Object type still gets a blank instance named after the path.
            if (type != null && type != typeof(GameObject) && type != typeof(TextAsset) && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !isComponentType)
                return Blank(type, name);
            return null;
        }

        static bool Wants(Type asked, Type found) { return asked == null || asked.IsAssignableFrom(found); }

        static Object Blank(Type type, string name)
        {
            var o = (Object)EngineHost.NewInstance(type);
            o.objName = name;
            return o;
        }

        public static void UnloadUnusedAssets() { }
    }
}
