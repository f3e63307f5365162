// Stand-in for Unity 4's UnityEngine API (not the engine): Input (reads what the host sets).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static bool anyKey { get { return held.Count > 0 || touchList.Length > 0; } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        /// <summary>
        /// Unity's Input also has GetMouseButtonDown and GetButton, which are absent here.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>
        /// Returns the value last set, with no smoothing, and 0 for an unknown name. Unity smooths
        /// keyboard axes and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

        internal static void SetKey(KeyCode k, bool pressed)
        {
            if (pressed && held.Add(k)) down.Add(k);
            if (!pressed && held.Remove(k)) up.Add(k);
        }
        internal static void SetAxis(string name, float v) { axes[name] = v; }
        internal static void SetTouches(Touch[] t) { touchList = t ?? new Touch[0]; }

        internal static void ClearEdges()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            ClearEdges();
            axes.Clear();
            touchList = new Touch[0];
            mousePosition = acceleration = Vector3.zero;
        }
    }
}
