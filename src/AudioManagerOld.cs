/*
 * Plays sounds through a single persistent manager and tracks them in static collections. Local
 * sounds are added as AudioSource components on the audio listener object, cached per event in
 * staticClips, and can fade out. World sounds use a pool of at most ten GameObjects tracked by
 * three parallel lists that share indices: event, object and remaining time. Update counts those
 * timers down, returns expired objects to the pool and fades flagged local sources. Reset destroys
 * everything when a level loads.
 */
using Assets.Scripts.Audio;
using System.Collections.Generic;
using UnityEngine;

public class AudioManagerOld : UnityBehaviour
{
    #region For sound event checks and other stuff
    /// <summary>
    /// Cap on pooled world-sound objects; GetAudioObject creates one past this cap only in its
    /// error branch.
    /// </summary>
    private static readonly int MaximumAllowedPlayingObjects = 10;
    /// <summary>
    /// NowPlayingEvents, NowPlayingObjects and NowPlayingTimeout are parallel lists; entry i in
    /// each describes the same playing sound, so every add or remove must touch all three together.
    /// </summary>
    private static readonly List<AudioEvent> NowPlayingEvents = new List<AudioEvent>();
    private static readonly List<GameObject> NowPlayingObjects = new List<GameObject>();
    private static readonly List<float> NowPlayingTimeout = new List<float>();
    /// <summary>
    /// Every pooled world-sound object, playing or idle; an object in this list but not in
    /// NowPlayingObjects is free for reuse.
    /// </summary>
    private static readonly List<GameObject> WholePlayingObjects = new List<GameObject>();

    /// <summary>
    /// Maps an event to its local AudioSource and a flag that tells Update to fade that source.
    /// </summary>
    private static readonly Dictionary<AudioEvent, KeyValuePair<AudioSource, bool>> staticClips = new Dictionary<AudioEvent, KeyValuePair<AudioSource, bool>>(7);
    #endregion

    #region Global params
    public static AudioManagerOld Instance { get; private set; }
    /// <summary>
    /// Becomes false when the volume is set to exactly 0; both Play methods then do nothing.
    /// </summary>
    public static bool CanPlay { get; private set; }

    /// <summary>
    /// Sound volume
    /// </summary>
    public static float SoundVolume
    {
        get { return 1; }
        set
        {
            // Values outside 0 to 1 are ignored, so AudioListener.volume and CanPlay stay
            // unchanged.
            if (value >= 0 && value <= 1)
            {
                AudioListener.volume = value;
                CanPlay = value == 0 ? false : true;
            }
        }
    }
    #endregion

    #region Process sound events and untils
    /// <summary>
    /// The cache entry is removed before the source is destroyed, so IsAlreadyPlaying no longer
    /// reports the event and it can be played again.
    /// </summary>
    public static void StopAudioClip(AudioEvent audioEvent)
    {
        if (staticClips.ContainsKey(audioEvent))
        {
            if (staticClips[audioEvent].Key != null)
            {
                AudioSource audioSource = staticClips[audioEvent].Key;
                staticClips.Remove(audioEvent);
                DestroyImmediate(audioSource);
            }
        }
    }

    /// <summary>
    /// Find the audiosource with the smallest clip length
    /// </summary>
    public static void FindSmallestLength(AudioEvent audioEvent, AudioClip clip)
    {
        // When the event already has a cached source, that source is given the new clip and
        // restarted; otherwise nothing plays.
        float min_clip_length = float.MaxValue;
        AudioSource source = null;

        if (staticClips.ContainsKey(audioEvent) && AudioSrc.AudioClips[audioEvent].Value.length < min_clip_length)
        {
            source = staticClips[audioEvent].Key;
        }

        if (source != null)
        {
            source.clip = clip;
            source.Play();
        }
    }

    /// <summary>
    /// Play sound, which has no associated object position (local sounds)
    /// </summary>
    public static void PlayAudioClip(AudioEvent audioEvent, bool looped = false, float volume = 1, float times = 1, bool needToFade = false)
    {
        // A cached source that is still alive blocks a second play of the same event. Once Unity
        // destroys that source, the cached key compares equal to null, so the event may play
        // again.
        if (CanPlay && !IsAlreadyPlaying(audioEvent))
        {
            AudioClip clip = GetAudioClipByEvent(audioEvent);
            AudioSource source = GetAudioSource(clip, volume, times, looped);
            if (source != null)
            {
                AddAudioClipToCache(audioEvent, source, needToFade);

                if (!looped)
                {
                    // Non-looped sources are destroyed after the clip length times the repeat
                    // count. For example, a 2-second clip with times 1.5 is removed after 3
                    // seconds; because times > 1 also sets loop, the clip repeats until then.
                    Destroy(source, clip.length * times);
                }

                source.Play();
            }
        }
    }

    /// <summary>
    /// Play sound, which has an associated position (world sounds)
    /// </summary>
    public static void PlayAudioClipAtPosition(AudioEvent audioEvent, Vector3 position, float volume = 1, float MaxDistance = 500)
    {
        if (CanPlay)
        {
            AudioClip clip;

            if (AudioSrc.AudioClips.ContainsKey(audioEvent))
            {
                clip = AudioSrc.AudioClips[audioEvent].Value;
            }
            else
            {
                Debug.LogError("Error: trying to play audio event \"" + audioEvent.ToString() + "\" which was not loaded (Not initialized in AudioSrc.Init()");
                return;
            }

            GameObject AudioListenerObject = GameViewCamera.GetAudioListenerObject();

            if (AudioListenerObject == null)
                return;

            // Events farther from the listener than MaxDistance are dropped without taking a
            // pooled object.
            float DistanceBetweenEventAndListeners = Vector3.Distance(position, AudioListenerObject.transform.position);

            if (DistanceBetweenEventAndListeners <= MaxDistance)
            {
                int eventIndex = NowPlayingEvents.IndexOf(audioEvent);
                // A new event takes an object from the pool and is added to all three parallel
                // lists at the same index.
                if (eventIndex == -1)
                {
                    GameObject Obj = GetAudioObject(position);
                    Obj.audio.clip = clip;
                    Obj.audio.volume = volume;
                    Obj.audio.maxDistance = MaxDistance;
                    Obj.audio.Play();

                    NowPlayingTimeout.Add(clip.length);
                    NowPlayingEvents.Add(audioEvent);
                    NowPlayingObjects.Add(Obj);
                }
                else
                {
                    // A repeat of an event that is still playing reuses its object. The timer is
                    // reset to the full clip length, the object moves to the new position, and the
                    // playback position is set to 20% of its current value. For example, 2.5 s
                    // becomes 0.5 s.
                    NowPlayingTimeout[eventIndex] = clip.length;
                    NowPlayingObjects[eventIndex].audio.time = NowPlayingObjects[eventIndex].audio.time - NowPlayingObjects[eventIndex].audio.time * 0.8f;
                    NowPlayingObjects[eventIndex].transform.position = position;
                    NowPlayingObjects[eventIndex].audio.Play();
                }
            }
        }
    }
    #endregion

    #region Arbitary methods
    /// <summary>
    /// Clears the timers and events, destroys every pooled object and cached local source, and then
    /// empties all collections so nothing refers to destroyed objects.
    /// </summary>
    public static void Reset()
    {
        NowPlayingEvents.Clear();
        NowPlayingTimeout.Clear();

        foreach (GameObject obj in WholePlayingObjects)
        {
            if (obj != null)
            {
                Destroy(obj);
            }
        }
        WholePlayingObjects.Clear();

        foreach (KeyValuePair<AudioSource, bool> source in staticClips.Values)
        {
            if (source.Key != null)
            {
                Destroy(source.Key);
            }
        }

        staticClips.Clear();

        foreach (GameObject obj in NowPlayingObjects)
        {
            if (obj != null)
            {
                Destroy(obj);
            }
        }

        NowPlayingObjects.Clear();
    }

    /// <summary>
    /// Overwrites any earlier entry for the event, so only the newest source for that event is
    /// tracked.
    /// </summary>
    private static void AddAudioClipToCache(AudioEvent audioEvent, AudioSource source, bool needToFade)
    {
        if (!staticClips.ContainsKey(audioEvent))
        {
            staticClips.Add(audioEvent, new KeyValuePair<AudioSource, bool>(source, needToFade));
        }
        else
        {
            staticClips[audioEvent] = new KeyValuePair<AudioSource, bool>(source, needToFade);
        }
    }

    /// <summary>
    /// The source is added to the listener's own object, so the sound follows the listener. The
    /// method returns null when there is no listener object or no clip, and the caller then skips
    /// playback.
    /// </summary>
    private static AudioSource GetAudioSource(AudioClip clip, float volume, float times, bool looped)
    {
        GameObject AudioListenerObject = GameViewCamera.GetAudioListenerObject();
        AudioSource source = null;

        if (AudioListenerObject != null && clip != null)
        {
            source = AudioListenerObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.rolloffMode = AudioRolloffMode.Linear;
            // A fractional repeat count above 1 also turns looping on; the timed Destroy in
            // PlayAudioClip then ends playback.
            source.loop = looped || times > 1;
        }

        return source;
    }

    private static AudioClip GetAudioClipByEvent(AudioEvent audioEvent)
    {
        AudioClip clip = null;

        if (AudioSrc.AudioClips.ContainsKey(audioEvent))
        {
            clip = AudioSrc.AudioClips[audioEvent].Value;
        }
        else
        {
            Debug.LogError("Error: trying to play audio event \"" + audioEvent.ToString() + "\" which was not loaded (Not initialized in AudioSrc.Init()");
        }

        return clip;
    }

    private static bool IsAlreadyPlaying(AudioEvent audioEvent)
    {
        return staticClips.ContainsKey(audioEvent) && staticClips[audioEvent].Key != null;
    }

    /// <summary>
    /// First reuses any idle pooled object. Below the cap, it creates a new one named by the
    /// current pool size, such as AudioObject_3. At the cap, it takes the oldest playing entry at
    /// index 0, stops it and removes it from all three parallel lists.
    /// </summary>
    private static GameObject GetAudioObject(Vector3 position)
    {
        if (WholePlayingObjects.Count < MaximumAllowedPlayingObjects)
        {
            foreach (GameObject obj in WholePlayingObjects)
            {
                if (!NowPlayingObjects.Contains(obj))
                {
                    obj.transform.position = position;
                    Active(obj, true);
                    return obj;
                }
            }

            var newObject = new GameObject("AudioObject_" + WholePlayingObjects.Count);
            newObject.transform.position = position;
            var source = newObject.AddComponent<AudioSource>();
            source.rolloffMode = AudioRolloffMode.Linear;
            WholePlayingObjects.Add(newObject);
            return newObject;
        }
        else
        {
            foreach (GameObject obj in WholePlayingObjects)
            {
                if (!NowPlayingObjects.Contains(obj))
                {
                    obj.transform.position = position;
                    Active(obj, true);
                    return obj;
                }
            }

            // All three counts are checked because the oldest entry is removed from every parallel
            // list.
            if (NowPlayingTimeout.Count > 0 && NowPlayingObjects.Count > 0 && NowPlayingEvents.Count > 0)
            {
                GameObject obj = NowPlayingObjects[0];
                NowPlayingTimeout.RemoveAt(0);
                NowPlayingObjects.RemoveAt(0);
                NowPlayingEvents.RemoveAt(0);

                obj.audio.Stop();
                obj.transform.position = position;
                return obj;
            }
            else
            {
                Debug.LogError("Incorrect GetAudioObject() behaviour!!!");
                var newObject = new GameObject("AudioObject_ERROR");
                newObject.transform.position = position;
                var source = newObject.AddComponent<AudioSource>();
                source.rolloffMode = AudioRolloffMode.Linear;
                WholePlayingObjects.Add(newObject);
                return newObject;
            }
        }
    }
    #endregion

    #region Init
    /// <summary>
    /// Any later copy destroys itself and returns. The static collections outlive instances, so the
    /// first manager empties them before it takes over.
    /// </summary>
    private void Init(bool force = false)
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        if (Instance != null && force == true)
        {
            Destroy(Instance.gameObject);
        }

        AudioSrc.Init();
        CanPlay = true;
        DontDestroyOnLoad(gameObject);

        NowPlayingEvents.Clear();
        NowPlayingObjects.Clear();
        NowPlayingTimeout.Clear();
        WholePlayingObjects.Clear();
        staticClips.Clear();

        Instance = this;
        GameContent.RegisterManager(Instance);
    }
    #endregion

    #region Management
    private void Awake()
    {
        Init();
    }
    
    private void Update()
    {
        // Each frame, a source flagged for fading loses 1% of its volume. After 100 frames it has
        // about 0.37 of its starting volume (0.99^100).
        foreach (KeyValuePair<AudioEvent, KeyValuePair<AudioSource, bool>> value in staticClips)
        {
            if (value.Value.Value)
                if (value.Value.Key != null)
                    value.Value.Key.volume *= 0.99f;
        }

        // When an entry expires, the same index is removed from every parallel list and its object
        // is deactivated for reuse. i is then decreased so the entry that shifted into slot i is
        // checked too.
        for (int i = 0; i < NowPlayingTimeout.Count; i++)
        {
            NowPlayingTimeout[i] -= Time.deltaTime;
            if (NowPlayingTimeout[i] < 0)
            {
                NowPlayingEvents.RemoveAt(i);
                NowPlayingTimeout.RemoveAt(i);
                Active(NowPlayingObjects[i], false);
                NowPlayingObjects.RemoveAt(i);
                i -= 1;
            }
        }
    }

    /// <summary>
    /// Unity calls this after a scene load, and Reset clears all sounds that belonged to the
    /// previous scene.
    /// </summary>
    private void OnLevelWasLoaded()
    {
        Reset();
    }
    #endregion
}
