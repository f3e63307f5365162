// Stand-in for Unity 4's UnityEngine API (not the engine): Font.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
