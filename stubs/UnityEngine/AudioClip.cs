// Stand-in for Unity 4's UnityEngine API (not the engine): AudioClip.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
