// Stand-in for Unity 4's UnityEngine API (not the engine): AnimationState. Its time runs with
// Time.time while it plays.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's, this state has no weight, layer, blend mode or normalizedTime.
    /// </summary>
    public class AnimationState
    {
        internal Animation owner;
        private float startAt, stopAt = float.PositiveInfinity, clock, last;
        private bool on;
        private WrapMode mode;
        public float speed = 1;
        public string name { get; set; }
        public AnimationClip clip { get; private set; }

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
            mode = clip.wrapMode;
        }

        internal AnimationState CopyFor(Animation animation)
        {
            return new AnimationState(animation, clip, name) { speed = speed, mode = mode };
        }

        public float length { get { return clip.length; } }

        public WrapMode wrapMode
        {
            get { return mode != WrapMode.Default ? mode : owner.wrapMode != WrapMode.Default ? owner.wrapMode : WrapMode.Once; }
            set { mode = value; }
        }

        private bool Endless
        {
            get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; }
        }

        // Brings the clock up to the current time, and stops a clip that ran out.
        private void Advance()
        {
            float now = Time.time, from = System.MathF.Max(last, startAt), to = System.MathF.Min(now, stopAt);
            if (!on)
                return;
            if (to > from)
                clock += (to - from) * speed;
            last = System.MathF.Max(last, now);
            if (now >= stopAt || (!Endless && (speed >= 0 ? clock >= length : clock <= 0)))
            {
                on = false;
                clock = 0;
            }
        }

        public bool enabled
        {
            get { Advance(); return on; }
            set { Advance(); on = value; last = Time.time; }
        }

        public float time
        {
            get { Advance(); return clock; }
            set { Advance(); clock = value; last = Time.time; }
        }

        internal bool Playing
        {
            get { return enabled && Time.time >= startAt; }
        }

        // Seconds until the clip ends, or the end of its current cycle when it loops.
        internal float Remaining
        {
            get
            {
                float t = time, s = System.MathF.Abs(speed);
                if (s == 0 || length <= 0)
                    return float.PositiveInfinity;
                float left = speed > 0 ? length - (Endless ? t % length : t) : (Endless ? ((t % length) + length) % length : t);
                return System.MathF.Max(startAt - Time.time, 0) + left / s;
            }
        }

        /// <summary>
        /// A queued play restarts this same state later; Unity plays a queued clip as a separate
        /// clone state instead.
        /// </summary>
        internal void Start(float at, bool rewind)
        {
            Advance();
            if (rewind)
                clock = speed < 0 ? length : 0;
            on = true;
            startAt = at;
            stopAt = float.PositiveInfinity;
            last = Time.time;
        }

        internal void Stop(float at)
        {
            Advance();
            stopAt = at;
            Advance();
        }
    }
}
