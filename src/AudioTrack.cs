/*
 * Wraps one AudioSource. SetAudioClip copies the clip, volume, loop, priority, fade flag, repeat
 * count and event from AudioTrackProperties. Play or PlayAtPosition then starts the source, and
 * Stop or Pause control it. IsPlaying and TimeToEnd report progress read from the source.
 */
using Assets.Scripts.Audio;
using UnityEngine;

public class AudioTrack
    {
        public AudioTrack(AudioSource source)
        {
            Source = source;
        }

        protected AudioSource Source { get; set; }

        public AudioEvent AudioEvent { get; set; }

        public bool NeedToFade { get; set; }

        private float Times { get; set; }

        public bool IsPlaying
        {
            get
            {
                // Returns false instead of throwing when no source is attached.
                return Source != null ? Source.isPlaying : false;
            }
        }

        /// <summary>
        /// Remaining seconds: the clip length times Times when Times is positive, otherwise one
        /// clip length, minus Source.time. Example: a 2 s clip with Times 3 at time 0.5 gives 6 -
        /// 0.5 = 5.5.
        /// </summary>
        public float TimeToEnd
        {
            get
            {
                float length;

                if (Times > 0)
                {
                    length = Source.clip.length * Times;
                }
                else
                {
                    length = Source.clip.length;
                }

                return length - Source.time;
            }
        }

        public float Volume
        {
            get { return Source.volume; }
            set { Source.volume = value; }
        }

        public void SetAudioClip(AudioClip clip, AudioTrackProperties trackProperties)
        {
            Source.clip = clip;
            Volume = trackProperties.Volume;
            Source.rolloffMode = AudioRolloffMode.Linear;
            // Any Times above 1 forces looping even when Looped is false; Times 2 with Looped
            // false still loops.
            Source.loop = trackProperties.Looped || trackProperties.Times > 1;
            NeedToFade = trackProperties.NeedToFade;
            Times = trackProperties.Times;
            Source.priority = trackProperties.Priority;
            AudioEvent = trackProperties.AudioEvent;
        }

        public void Play()
        {
            Source.Play();
        }

        /// <summary>
        /// Does nothing when there is no listener object, or when the position is farther than
        /// maxDistance from it. Otherwise it moves the source to the position before playing.
        /// </summary>
        public void PlayAtPosition(Vector3 position, float maxDistance = 500)
        {
            GameObject listenerObj = GameViewCamera.GetAudioListenerObject();
            if (listenerObj == null)
                return;
            float distance = Vector3.Distance(position, listenerObj.transform.position);
            if (distance <= maxDistance)
            {
                Source.gameObject.transform.position = position;
                Source.maxDistance = maxDistance;
                Source.Play();
            }
        }

        public void ActivateAudioSource(bool isActive, bool isGlobalActivation)
        {
            if (isGlobalActivation)
                Source.gameObject.SetActive(isActive);
            else
                Source.enabled = isActive;
        }

        public void Stop()
        {
            Source.Stop();
        }

        public void Pause()
        {
            Source.Pause();
        }
    }
