// Stand-in for Unity 4's UnityEngine API (not the engine): Animation.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
    }
}
