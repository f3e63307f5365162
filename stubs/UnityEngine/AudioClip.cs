// Stand-in for Unity 4's UnityEngine API (not the engine): AudioClip (no sound; a length).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1;

        public AudioClip()
        {
            name = "";
        }
    }
}
