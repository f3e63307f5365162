// Stand-in for Unity 4's UnityEngine API (not the engine): AudioListener.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }
}
