// Stand-in for Unity 4's UnityEngine API (not the engine): Object (destroyed reads as null, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string objName = "";

        public string name
        {
            get { var c = this as Component; return (object)c != null && (object)c.go != null ? c.go.objName : objName; }
            set { var c = this as Component; if ((object)c != null && (object)c.go != null) c.go.objName = value; else objName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!Dead(obj)) EngineHost.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target is Component ? ((Component)target).go : null);
            // A child keeps the whole hierarchy it hangs in.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineHost.world.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).go : null);
            if (srcGo == null)
            {
                // A non-GameObject object is copied shallowly here, so the arrays, lists and class
                // instances it holds stay shared with the original. Unity's Instantiate copies
                // such an object's serialized fields into new data.
                var copy = (Object)original.MemberwiseClone();
                copy.objName = original.objName + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            var root = CopyTree(srcGo, null, map, pairs);
            foreach (var src in pairs) CopyFields(src, (Component)map[src], map);
            root.objName = srcGo.objName + "(Clone)";
            root.transform.localPosition = placed ? position : srcGo.transform.position;
            root.transform.localRotation = placed ? rotation : srcGo.transform.rotation;
            EngineHost.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            var go = new GameObject(src.objName);
            go.activeSelf = src.activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.parentT = parent;
            if (parent != null) parent.children.Add(go.transform);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)EngineHost.NewInstance(c.GetType());
                go.Attach(copy);
                if (c is Behaviour) ((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
                map[c] = copy;
                pairs.Add(c);
            }
            foreach (var child in src.transform.children.ToArray()) CopyTree(child.go, go.transform, map, pairs);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // Every instance field declared below the engine base types is copied here,
                // private and [NonSerialized] fields included. Unity's Instantiate carries over
                // only the fields it serializes and leaves the others as the new component's own
                // initializers set them.
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(src);
                    if (Copyable(f.FieldType, v)) f.SetValue(dst, CopyValue(v, map));
                }
            }
        }

        static bool Copyable(Type t, object v)
        {
            if (v == null || t.IsValueType || v is string || v is Object || v is Array || IsList(v.GetType())) return true;
            return !(v is Delegate) && !(v is IEnumerable);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            object m;
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            var a = v as Array;
            if (a != null)
            {
                var b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
                return b;
            }
            var t = v.GetType();
            if (IsList(t))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) l.Add(CopyValue(x, map));
                return l;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && t.Assembly != typeof(object).Assembly)
            {
                if (map.TryGetValue(v, out m)) return m;
                var copy = EngineHost.NewInstance(t);
                map[v] = copy;
                for (; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, CopyValue(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }
}
