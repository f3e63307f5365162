// Stand-in for Unity 4's UnityEngine API (not the engine): WWW.
namespace UnityEngine
{
    public class WWW
    {
        public bool isDone { get; protected set; }
    }
}
