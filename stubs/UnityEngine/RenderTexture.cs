// Stand-in for Unity 4's UnityEngine API (not the engine): RenderTexture, RenderTextureFormat.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7
    }

    public class RenderTexture : Texture
    {
        public bool useMipMap;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        /// <summary>
        /// Depth and format are discarded here, unlike Unity, which keeps both.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            name = "";
        }

        public bool Create()
        {
            return true;
        }
    }
}
