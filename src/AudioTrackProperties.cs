using Assets.Scripts.Audio;
using UnityEngine;

public class AudioTrackProperties
    {
        public AudioTrackProperties()
        {
        }

        public bool Looped { get; set; }

        public float Volume { get; set; }

        /// <summary>
        /// Repeat count. A value above 1 makes AudioTrack turn looping on.
        /// </summary>
        public float Times { get; set; }

        public bool NeedToFade { get; set; }

        /// <summary>
        /// Приоритет воспроизведения трека. Чем ниже число, тем выше приоритет.
        /// Установи 0 для критически важных треков.
        /// </summary>
        public int Priority { get; set; }

        public Vector3 Position { get; set; }

        public float MaxDistance { get; set; }

        public AudioEvent AudioEvent { get; set; }
    }
