// Stand-in for Unity 4's UnityEngine API (not the engine): Component.

namespace UnityEngine
{
    /// <summary>
    /// Unity's Component also has tag, CompareTag, animation and BroadcastMessage, which this stub
    /// lacks.
    /// </summary>
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool live;

        public GameObject gameObject { get { return go; } }
        /// <summary>
        /// After Destroy these accessors still return the old objects here, where Unity throws
        /// MissingReferenceException.
        /// </summary>
        public Transform transform { get { return go.transform; } }

        public Renderer renderer { get { return go.renderer; } }
        public AudioSource audio { get { return go.audio; } }
        public Collider collider { get { return go.collider; } }
        public Camera camera { get { return go.camera; } }
        public ParticleSystem particleSystem { get { return go.particleSystem; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }

        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(false); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
    }
}
