// Stand-in for Unity 4's UnityEngine API (not the engine): Camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
