// Stand-in for Unity 4's UnityEngine API (not the engine): AnimationClip.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}
