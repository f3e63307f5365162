// Stand-in for Unity 4's UnityEngine API (not the engine): ParticleSystem. It plays for its
// duration (Time.time) unless it loops; particles are only counted.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5;
        public bool loop = true;
        public float playbackSpeed = 1;
        public int particleCount { get; private set; }
        private bool started, paused;
        private float startTime, pausedAt;

        private float Elapsed
        {
            get { return started ? (paused ? pausedAt : (Time.time - startTime) * playbackSpeed) : 0; }
        }

        public bool isPlaying
        {
            get { return started && !paused && (loop || Elapsed < duration); }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (!p.isPlaying && !p.paused)
                    p.startTime = Time.time;
                else if (p.paused)
                    p.startTime = Time.time - p.pausedAt / (p.playbackSpeed != 0 ? p.playbackSpeed : 1);
                p.started = true;
                p.paused = false;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
                p.started = p.paused = false;
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
                if (p.isPlaying)
                {
                    p.pausedAt = p.Elapsed;
                    p.paused = true;
                }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
                p.particleCount = 0;
        }

        public void Emit(int count)
        {
            particleCount += count;
        }
    }
}
