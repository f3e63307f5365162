// Stand-in for Unity 4's UnityEngine API (not the engine): MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's MonoBehaviour, there is no StopAllCoroutines, parameterless CancelInvoke,
    /// IsInvoking or one-argument StartCoroutine(string); the coroutines and invokes of every
    /// behaviour sit in two static lists that the host's frame loop steps through RunCoroutines and
    /// RunInvokes.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        // Started by name, so StopCoroutine with that name stops it.
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineHost.FindMethod(GetType(), methodName, value, true);
            return Begin((IEnumerator)m.Invoke(this, new[] { value }), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (go == null || !go.activeInHierarchy || go.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)this && c.methodName == methodName)) c.done = true;
        }

        internal static void StopCoroutinesOf(MonoBehaviour b)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)b)) c.done = true;
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Invocation { owner = this, method = methodName, time = Time.time + time, repeat = repeatRate });
        }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (c.Ready(endOfFrame)) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
                if (!EngineHost.Call(i.owner, i.method, null, false))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }
    }
}
