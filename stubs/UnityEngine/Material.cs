// Stand-in for Unity 4's UnityEngine API (not the engine): Material (properties kept, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        private Material() : this((Shader)null) { }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        private static T Get<T>(Dictionary<string, T> d, string key, T fallback)
        {
            T v;
            return d.TryGetValue(key, out v) ? v : fallback;
        }

        public float GetFloat(string propertyName) { return Get(floats, propertyName, 0f); }
        public Vector4 GetVector(string propertyName) { return Get(vectors, propertyName, new Vector4()); }
        public void SetVector(string propertyName, Vector4 value) { vectors[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get(textures, propertyName, null); }
        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
        public Vector2 GetTextureOffset(string propertyName) { return Get(offsets, propertyName, Vector2.zero); }
        public void SetTextureOffset(string propertyName, Vector2 value) { offsets[propertyName] = value; }
    }
}
