// Stand-in for Unity 4's UnityEngine API (not the engine): GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's GameObject also has CompareTag, BroadcastMessage and FindWithTag, which this stub
    /// lacks.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool keepOnLoad;
        Transform tr;

        public GameObject(string name, params Type[] components)
        {
            objName = name;
            tr = new Transform();
            Attach(tr);
            EngineHost.Register(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any tag string is accepted here, while Unity rejects a tag that is not defined in the
        /// project with an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return activeSelfFlag; } internal set { activeSelfFlag = value; } }
        public bool activeInHierarchy { get { return activeSelfFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            EngineHost.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)EngineHost.NewInstance(type);
            Attach(c);
            EngineHost.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() where T : Component { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in tr.children.ToArray())
                foreach (var g in child.go.Tree(includeInactive)) yield return g;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }
        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Deliver(new[] { this }, methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            var chain = new List<GameObject>();
            for (var t = tr; t != null; t = t.parentT) chain.Add(t.go);
            Deliver(chain, methodName, value, options);
        }

        void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var g in targets.ToArray())
            {
                if (g.isAsset || g.destroyed || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && EngineHost.Call(c, methodName, value, true)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver && !isAsset && activeInHierarchy)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var g in EngineHost.world.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                var t = g.tr;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && (parts[i] == t.go.objName)) { t = t.parentT; i--; }
                if (i < 0 || (i == 0 && parts[0] == "" && t == null)) return g;
            }
            return null;
        }
    }
}
