// Stand-in for Unity 4's UnityEngine API (not the engine): YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        object wait;
        float resumeAt;
        int stepFrame = -1;

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= resumeAt;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            if (wait is WWW) return ((WWW)wait).isDone;
            return stepFrame < Time.frameCount;
        }

        internal void Step()
        {
            stepFrame = Time.frameCount;
            wait = null;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e)
            {
                done = true;
                // A throwing routine ends and is logged, as in Unity, and its exception is also
                // kept in EngineHost.Exceptions.
                EngineHost.Report(e);
                return;
            }
            wait = routine.Current;
            if (wait is IEnumerator) wait = owner.StartCoroutine((IEnumerator)wait);
            if (wait is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)wait).seconds;
        }
    }
}
