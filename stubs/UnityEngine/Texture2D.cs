// Stand-in for Unity 4's UnityEngine API (not the engine): Texture2D.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
    }
}
