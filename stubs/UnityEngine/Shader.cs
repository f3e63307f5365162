// Stand-in for Unity 4's UnityEngine API (not the engine): Shader (global keywords and values kept).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        private static HashSet<string> keywords = new HashSet<string>();
        private static Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private static Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private static Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        /// <summary>
        /// Unlike Unity, which returns null for an unknown shader name, every name yields a cached
        /// Shader, so Find never fails here.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!found.TryGetValue(name, out s))
                found[name] = s = new Shader { name = name };
            return s;
        }

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public static void SetGlobalTexture(string propertyName, Texture tex) { textures[propertyName] = tex; }
        public static void SetGlobalColor(string propertyName, Color color) { colors[propertyName] = color; }
        public static void SetGlobalVector(string propertyName, Vector4 vec) { vectors[propertyName] = vec; }

        internal static void Reset()
        {
            found.Clear();
            keywords.Clear();
            textures.Clear();
            colors.Clear();
            vectors.Clear();
        }
    }
}
