// Stand-in for Unity 4's UnityEngine API (not the engine): AudioSource.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
    }
}
