// Stand-in for Unity 4's UnityEngine API (not the engine): RenderTexture.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
    }
}
