// Stand-in for Unity 4's UnityEngine API (not the engine): Texture2D with a real pixel buffer.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color32[] pixels;

        private Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
            name = "";
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != pixels.Length)
                throw new System.ArgumentException("Array size must be at least width*height");
            colors.CopyTo(pixels, 0);
        }

        /// <summary>
        /// Does nothing, unlike Unity, which uploads the pixels to the GPU and can drop the
        /// readable copy.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
    }
}
