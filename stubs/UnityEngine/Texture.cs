// Stand-in for Unity 4's UnityEngine API (not the engine): Texture.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
