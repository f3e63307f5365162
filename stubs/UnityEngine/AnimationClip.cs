// Stand-in for Unity 4's UnityEngine API (not the engine): AnimationClip, WrapMode.
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode;

        public AnimationClip()
        {
            name = "";
        }
    }
}
