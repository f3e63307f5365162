// Stand-in for Unity 4's UnityEngine API (not the engine): Material (properties kept, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        private Material() : this(null) { }

        /// <summary>
        /// The shader is ignored and not stored, while Unity's Material keeps it in its shader
        /// property.
        /// </summary>
        public Material(Shader shader)
        {
            name = "";
        }

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        private static T Get<T>(Dictionary<string, T> d, string key, T fallback)
        {
            T v;
            return d.TryGetValue(key, out v) ? v : fallback;
        }

        public float GetFloat(string propertyName) { return Get(floats, propertyName, 0f); }
        public Vector4 GetVector(string propertyName) { return Get(vectors, propertyName, new Vector4()); }
        public void SetVector(string propertyName, Vector4 value) { vectors[propertyName] = value; }
    }
}
