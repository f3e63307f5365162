// Stand-in for Unity 4's UnityEngine API (not the engine): Mathf.
namespace UnityEngine
{
    public static class Mathf
    {
    }
}
