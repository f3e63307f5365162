// Stand-in for Unity 4's UnityEngine API (not the engine): AudioSource, AudioRolloffMode. No
// sound: a source plays for its clip's length over its pitch (Time.time), a looping one until stopped.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;
        public int priority = 128;
        public float maxDistance = 500;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        private bool started, paused;
        private float startTime, pausedAt, seek;

        private float Length
        {
            get { return clip != null ? clip.length : 0; }
        }

        // Seconds of the clip played since Play, with the pitch.
        private float Played
        {
            get { return paused ? pausedAt : (Time.time - startTime) * System.MathF.Abs(pitch); }
        }

        private bool Running
        {
            get { return started && clip != null && (loop || Played < Length); }
        }

        public bool isPlaying
        {
            get { return Running && !paused; }
        }

        public float time
        {
            get { return Running && Length > 0 ? Played % Length : 0; }
            set
            {
                seek = value;
                if (paused)
                    pausedAt = value;
                else if (pitch != 0)
                    startTime = Time.time - value / System.MathF.Abs(pitch);
            }
        }

        // Resumes after Pause; else starts from the time last set, or from the start.
        public void Play()
        {
            startTime = Time.time - (paused && Running ? pausedAt : seek) / (pitch != 0 ? System.MathF.Abs(pitch) : 1);
            seek = 0;
            started = true;
            paused = false;
        }

        public void Pause()
        {
            if (Running && !paused)
            {
                pausedAt = Played;
                paused = true;
            }
        }

        public void Stop()
        {
            started = paused = false;
        }
    }
}
