// Stand-in for Unity 4's UnityEngine API (not the engine): Physics (queries over the live
// colliders, trigger messages; nothing is simulated).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());
        private static List<(Collider, Collider)> touchingList = new List<(Collider, Collider)>();
        private static Dictionary<System.Type, bool> receivers = new Dictionary<System.Type, bool>();

        private static List<Collider> Live(int layerMask)
        {
            Collider.all.RemoveAll(c => c.destroyed);
            return Collider.all.Where(c => c.Live && (layerMask & (1 << c.go.layer)) != 0).ToList();
        }

        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float distance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude == 0)
                return hits;
            Vector3 d = direction.normalized;
            foreach (Collider c in Live(layerMask))
            {
                float t;
                Vector3 n;
                if (radius > 0 && (c.ClosestPoint(origin) - origin).sqrMagnitude <= radius * radius)
                    hits.Add(new RaycastHit { point = Vector3.zero, normal = -d, distance = 0, collider = c });
                else if (c.RayTest(origin, d, radius, out t, out n) && t <= distance)
                    hits.Add(new RaycastHit { point = origin + d * t - n * radius, normal = n, distance = t, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Cast(origin, direction, 0, distance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, radius, distance, layerMask).ToArray();
        }

        // As in Unity 4, this tests the colliders' bounding boxes.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Live(layerMask).Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 min = b.min, max = b.max;
                Vector3 p = new Vector3(System.Math.Clamp(position.x, min.x, max.x), System.Math.Clamp(position.y, min.y, max.y), System.Math.Clamp(position.z, min.z, max.z));
                return (p - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Live(layerMask).Any(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius);
        }

        private static bool Overlap(Collider a, Collider b)
        {
            var s = b as SphereCollider ?? a as SphereCollider;
            // When neither collider is a sphere, only their axis-aligned bounding boxes are
            // compared here. Rotated or non-box shapes can therefore report trigger contacts that
            // Unity's exact shape tests would not.
            if (s == null)
                return a.bounds.Intersects(b.bounds);
            Vector3 c = s.WorldCenter;
            float r = s.WorldRadius;
            return ((ReferenceEquals(s, a) ? b : a).ClosestPoint(c) - c).sqrMagnitude <= r * r;
        }

        // As in Unity, a trigger message needs a Rigidbody on one of the two objects (or a parent).
        private static bool HasBody(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null)
                    return true;
            return false;
        }

        private static bool Receives(Collider c)
        {
            foreach (MonoBehaviour m in c.GetComponents<MonoBehaviour>())
            {
                bool r;
                System.Type type = m.GetType();
                if (!receivers.TryGetValue(type, out r))
                {
                    const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                    for (System.Type t = type; t != null && !r; t = t.BaseType)
                        r = t.GetMethods(all | BindingFlags.DeclaredOnly).Any(x => x.Name.StartsWith("OnTrigger"));
                    receivers[type] = r;
                }
                if (r)
                    return true;
            }
            return false;
        }

        // Called by the frame loop once a frame: sends trigger messages.
        internal static void Step()
        {
            List<Collider> all = Live(AllLayers);
            bool[] listening = all.Select(Receives).ToArray();
            bool[] bodies = all.Select(HasBody).ToArray();
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = 0; j < all.Count && listening[i]; j++)
                {
                    Collider a = all[System.Math.Min(i, j)], b = all[System.Math.Max(i, j)];
                    if (j != i && !(listening[j] && j < i) && (a.isTrigger || b.isTrigger) && (bodies[i] || bodies[j]) && Overlap(a, b))
                        now.Add(touching.Contains((b, a)) ? (b, a) : (a, b));
                }
            var nowSet = new HashSet<(Collider, Collider)>(now, new PairComparer());
            foreach (var p in now)
                Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in touchingList)
                if (!nowSet.Contains(p) && p.Item1.Live && p.Item2.Live)
                    Send(p, "OnTriggerExit");
            touching = nowSet;
            touchingList = now;
        }

        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y)
            {
                return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        /// <summary>
        /// Messages go only to the two colliders' own GameObjects here. Unity also sends trigger
        /// messages to the GameObject of a Rigidbody the collider is attached to higher in the
        /// hierarchy.
        /// </summary>
        private static void Send((Collider, Collider) p, string message)
        {
            if (p.Item1.Live)
                p.Item1.gameObject.SendMessage(message, p.Item2, SendMessageOptions.DontRequireReceiver);
            if (p.Item2.Live)
                p.Item2.gameObject.SendMessage(message, p.Item1, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset()
        {
            touching.Clear();
            touchingList.Clear();
            Collider.all.Clear();
        }
    }
}
