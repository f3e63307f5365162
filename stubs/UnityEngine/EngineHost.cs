// Stand-in only (not a Unity API): the engine's own controls for the example and the tests:
// scenes, prefabs, the frame loop, input devices, and resetting the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Scene
        {
            public string name;
            public int index;
            public Action build;
        }

        internal static readonly List<Scene> scenes = new List<Scene>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> builtPrefabs = new Dictionary<string, GameObject>();
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> methods = new Dictionary<Tuple<Type, string>, MethodInfo[]>();
        internal static bool quit;
        static int building, assetMode;
        static bool sceneLoaded;

        // Exceptions thrown by the game's code inside engine calls: logged, and kept here for tests.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static bool QuitRequested { get { return quit; } }

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes.RemoveAll(s => s.index == buildIndex || s.name == name);
            scenes.Add(new Scene { name = name, index = buildIndex, build = build });
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabs[path] = build;
            builtPrefabs.Remove(path);
        }

        public static GameObject Prefab(string path)
        {
            GameObject go;
            Func<GameObject> build;
            if (builtPrefabs.TryGetValue(path, out go)) return go;
            if (!prefabs.TryGetValue(path, out build)) return null;
            assetMode++;
            try { go = build(); }
            finally { assetMode--; }
            builtPrefabs[path] = go;
            return go;
        }

        public static void LoadScene(int buildIndex)
        {
            var scene = scenes.Find(s => s.index == buildIndex);
            if (scene == null) throw new ArgumentException("No scene registered with build index " + buildIndex);
            foreach (var go in world.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !Kept(go)) DestroyNow(go);
            Application.loadedLevel = buildIndex;
            building++;
            try { scene.build(); }
            finally { building--; }
            foreach (var go in world.ToArray())
                if (!go.destroyed && go.transform.parentT == null) Refresh(go);
            if (sceneLoaded)
                foreach (var b in Behaviours()) if (b.go.activeInHierarchy) Call(b, "OnLevelWasLoaded", buildIndex, true);
            sceneLoaded = true;
            // Destroys asked for while the scene loaded take effect as its frame ends, before any Start.
            foreach (var p in pendingDestroys.Where(p => p.Value <= Time.time).ToList()) { pendingDestroys.Remove(p); DestroyNow(p.Key); }
        }

        static bool Kept(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parentT) if (t.go.keepOnLoad) return true;
            return false;
        }

        // The player quits: OnApplicationQuit goes to every live behaviour, as Unity sends it.
        public static void QuitApplication()
        {
            // Only the message is sent here, and quit is not set. Unity goes on to disable and
            // destroy every object, sending OnDisable and OnDestroy.
            foreach (var b in Behaviours()) if (b.live && !b.destroyed) Call(b, "OnApplicationQuit", null, false);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !quit; i++) Frame();
        }

        static void Frame()
        {
            Time.Advance();
            var all = Behaviours();
            foreach (var b in all)
            {
                if (b.live && !b.destroyed && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", null, false);
                }
            }
            Each(all, "Update");
            MonoBehaviour.RunCoroutines(false);
            MonoBehaviour.RunInvokes();
            // Physics steps here after Update, coroutines and Invoke calls, whereas Unity runs its
            // physics step, with FixedUpdate, before Update in each frame.
            Physics.Step();
            Each(all, "LateUpdate");
            GUILayout.BeginFrame();
            // OnGUI goes out once per frame here, while Unity calls it several times per frame,
            // once for each layout, repaint and input event.
            Each(all, "OnGUI");
            MonoBehaviour.RunCoroutines(true);
            for (int pass = 0; pass < 10 && pendingDestroys.Any(p => p.Value <= Time.time); pass++)
            {
                var due = pendingDestroys.Where(p => p.Value <= Time.time).ToList();
                pendingDestroys.RemoveAll(p => p.Value <= Time.time);
                foreach (var p in due) DestroyNow(p.Key);
            }
            if (Application.pendingLevel.HasValue)
            {
                int level = Application.pendingLevel.Value;
                Application.pendingLevel = null;
                LoadScene(level);
            }
            Input.ClearEdges();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return world.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Each(List<MonoBehaviour> all, string message)
        {
            foreach (var b in all) if (b.live && !b.destroyed && b.started) Call(b, message, null, false);
        }

        public static void Reset()
        {
            foreach (var go in world.ToArray())
                if (!go.destroyed && go.transform.parentT == null) DestroyNow(go);
            foreach (var go in world) go.destroyed = true;
            world.Clear();
            scenes.Clear();
            prefabs.Clear();
            builtPrefabs.Clear();
            pendingDestroys.Clear();
            MonoBehaviour.coroutines.Clear();
            MonoBehaviour.invokes.Clear();
            Time.Reset();
            Input.Reset();
            Screen.width = 1280;
            Screen.height = 720;
            Application.platformSet = null;
            Application.pendingLevel = null;
            Application.loadedLevel = 0;
            quit = false;
            building = assetMode = 0;
            sceneLoaded = false;
            Exceptions.Clear();
            StandInReset.Reset();
            PlayerPrefs.Reload();
        }

        public static void SetKey(KeyCode k, bool down) { Input.SetKey(k, down); }
        public static void SetMouseButton(int b, bool down) { Input.SetKey(KeyCode.Mouse0 + b, down); }
        public static void SetAxis(string name, float v) { Input.SetAxis(name, v); }
        public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }
        public static void SetPlatform(RuntimePlatform p) { Application.platformSet = p; }

        internal static void Register(GameObject go)
        {
            if (assetMode > 0) go.isAsset = true;
            else world.Add(go);
        }

        internal static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // Awake once the object is active, then OnEnable/OnDisable as active and enabled change.
        internal static void Wake(Component c)
        {
            var go = c.go;
            if (c.destroyed || go.isAsset || building > 0) return;
            bool active = go.activeInHierarchy;
            if (!c.awoken)
            {
                if (!active) return;
                c.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake", null, false);
                if (c.destroyed) return;
            }
            bool on = go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).isEnabled);
            if (on == c.live) return;
            c.live = on;
            if (c is MonoBehaviour) Call(c, on ? "OnEnable" : "OnDisable", null, false);
        }

        internal static void Refresh(GameObject root)
        {
            foreach (var g in root.Tree(true).ToArray())
            {
                foreach (var c in g.components.ToArray())
                {
                    Wake(c);
                    if (c is MonoBehaviour && !g.activeInHierarchy) MonoBehaviour.StopCoroutinesOf((MonoBehaviour)c);
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            var go = o as GameObject;
            var comp = o as Component;
            if (go != null)
            {
                var tree = go.Tree(true).ToList();
                var comps = tree.SelectMany(g => g.components).ToList();
                foreach (var c in comps) Disable(c);
                foreach (var c in comps) if (c.awoken && c is MonoBehaviour && !c.destroyed) Call(c, "OnDestroy", null, false);
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    world.Remove(g);
                    foreach (var c in g.components) c.destroyed = true;
                }
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                return;
            }
            if (comp is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (comp != null)
            {
                Disable(comp);
                if (comp.awoken && comp is MonoBehaviour) Call(comp, "OnDestroy", null, false);
                comp.go.components.Remove(comp);
            }
            o.destroyed = true;
        }

        static void Disable(Component c)
        {
            if (!c.live) return;
            c.live = false;
            if (c is MonoBehaviour) Call(c, "OnDisable", null, false);
        }

        internal static MethodInfo FindMethod(Type type, string name, object arg, bool hasArg)
        {
            MethodInfo[] found;
            var key = Tuple.Create(type, name);
            if (!methods.TryGetValue(key, out found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                methods[key] = found = list.ToArray();
            }
            if (hasArg)
            {
                foreach (var m in found)
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                }
            }
            return found.FirstOrDefault(m => m.GetParameters().Length == 0)
                ?? found.FirstOrDefault(m => m.GetParameters().Length == 1 && !hasArg && !m.GetParameters()[0].ParameterType.IsValueType);
        }

        // Calls a message on a component by reflection; true when it has the method.
        internal static bool Call(Component c, string name, object arg, bool hasArg)
        {
            var m = FindMethod(c.GetType(), name, arg, hasArg);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }
    }
}
