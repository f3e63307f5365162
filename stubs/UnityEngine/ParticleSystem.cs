// Stand-in for Unity 4's UnityEngine API (not the engine): ParticleSystem. It plays for its
// duration (Time.time) unless it loops; no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5;
        public bool loop = true;
        private bool started;
        private float startTime;

        private float Elapsed
        {
            get { return started ? Time.time - startTime : 0; }
        }

        public bool isPlaying
        {
            get { return started && (loop || Elapsed < duration); }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (!p.isPlaying)
                    p.startTime = Time.time;
                p.started = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
                p.started = false;
        }

        /// <summary>
        /// Clear does nothing in this stub because no particles exist, unlike Unity, where it
        /// removes every particle the system has alive.
        /// </summary>
        public void Clear(bool withChildren = true)
        {
        }
    }
}
