// Stand-in for Unity 4's UnityEngine API (not the engine): Animation, PlayMode, AnimationPlayMode,
// QueueMode. A clip plays for its length over its speed (Time.time); looping clips keep playing.
// All clips are on one layer.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum AnimationPlayMode
    {
        Stop = 0,
        Queue = 1,
        Mix = 2
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public class Animation : Behaviour
    {
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        private List<AnimationState> states = new List<AnimationState>();

        // A copy made by Instantiate gets states of its own.
        private List<AnimationState> States
        {
            get
            {
                if (states.Any(s => !ReferenceEquals(s.owner, this)))
                    states = states.Select(s => s.CopyFor(this)).ToList();
                return states;
            }
        }

        public AnimationState this[string name]
        {
            get { return States.FirstOrDefault(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            States.RemoveAll(s => s.name == newName);
            States.Add(new AnimationState(this, clip, newName));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s != null ? s.clip : null;
        }

        public int GetClipCount()
        {
            return States.Count;
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.Playing;
        }

        // Starts a clip (from the start unless it is playing) and stops the others after fade seconds.
        private bool Start(string animation, bool stopOthers, float fade)
        {
            AnimationState s = this[animation];
            if (s == null)
                return false;
            if (stopOthers)
                foreach (AnimationState o in States.Where(o => o != s))
                    o.Stop(Time.time + fade);
            s.Start(Time.time, !s.Playing);
            return true;
        }

        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            return Start(animation, true, 0);
        }

        public bool Play(string animation, AnimationPlayMode mode)
        {
            return mode == AnimationPlayMode.Queue ? PlayQueued(animation) != null : Start(animation, mode == AnimationPlayMode.Stop, 0);
        }

        // The queued clip starts when the others end (a looping one at the end of its cycle).
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = this[animation];
            if (s == null)
                return null;
            var others = States.Where(o => o != s && o.enabled).ToList();
            float at = queue == QueueMode.PlayNow || others.Count == 0 ? Time.time : Time.time + others.Max(o => o.Remaining);
            foreach (AnimationState o in others)
                o.Stop(at);
            s.Start(at, true);
            return s;
        }

        public void Stop()
        {
            foreach (AnimationState s in States)
                s.Stop(Time.time);
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null)
                s.Stop(Time.time);
        }
    }
}
