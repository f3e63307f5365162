// Stand-in for Unity 4's UnityEngine API (not the engine): AnimationState.
namespace UnityEngine
{
    public class AnimationState : Object
    {
    }
}
