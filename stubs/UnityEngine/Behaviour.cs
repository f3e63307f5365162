// Stand-in for Unity 4's UnityEngine API (not the engine): Behaviour.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (go != null) EngineHost.Wake(this);
            }
        }
    }
}
