using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// A pool of up to 16 tracks, each an AudioSource on its own object kept across level loads. A
/// sound takes a free track and gives it back when it ends; when all are busy, the track of the
/// lowest priority (highest number) gives way to a sound of the same or a higher priority.
/// </summary>
public abstract class AudioChannel
{
    private const int MaxTracks = 16;

    protected class Slot
    {
        public AudioTrack Track;
        public GameObject Object;
        public AudioTrackProperties Properties;
        public float Length, Remaining;
        public bool Busy, Paused;
    }

    protected readonly List<Slot> slots = new List<Slot>();
    private float volume = 1f;

    public float Volume
    {
        set
        {
            volume = value;
            foreach (Slot slot in slots)
            {
                if (slot.Busy)
                {
                    SetVolume(slot);
                }
            }
        }
    }

    public void Clear()
    {
        foreach (Slot slot in slots)
        {
            Object.Destroy(slot.Object);
        }
        slots.Clear();
    }

    public void StopAudioClip(AudioEvent audioEvent)
    {
        foreach (Slot slot in slots)
        {
            if (slot.Busy && slot.Properties.AudioEvent == audioEvent)
            {
                Free(slot);
            }
        }
    }

    public void StopAllAudioClip()
    {
        foreach (Slot slot in slots)
        {
            if (slot.Busy)
            {
                Free(slot);
            }
        }
    }

    public void PauseAudioClip(AudioEvent audioEvent)
    {
        foreach (Slot slot in slots)
        {
            if (slot.Busy && slot.Properties.AudioEvent == audioEvent && slot.Track.IsPlaying)
            {
                slot.Track.Pause();
                slot.Paused = true;
            }
        }
    }

    /// <summary>
    /// Counts down each playing track: a track that is not looped stops after its times plays, and
    /// a fading one goes down from full volume to silence over that time.
    /// </summary>
    public void FadeAwayProcessing()
    {
        foreach (Slot slot in slots)
        {
            if (!slot.Busy || !slot.Track.IsPlaying)
            {
                continue;
            }
            slot.Remaining -= Time.deltaTime;
            if (slot.Properties.NeedToFade)
            {
                SetVolume(slot);
            }
            if (slot.Remaining <= 0 && (!slot.Properties.Looped || slot.Properties.NeedToFade))
            {
                slot.Track.Stop();
            }
        }
    }

    public void DeactivateFinishedTracks()
    {
        slots.RemoveAll(s => s.Object == null);
        foreach (Slot slot in slots)
        {
            if (slot.Busy && !slot.Paused && !slot.Track.IsPlaying)
            {
                Free(slot);
            }
        }
    }

    /// <summary>
    /// Sets the event's clip on a track and starts it; a track that did not start is freed at once.
    /// Events without a clip play nothing.
    /// </summary>
    protected void Play(AudioTrackProperties properties, Action<AudioTrack> start)
    {
        AudioClip clip = AudioSrc.AudioClips[properties.AudioEvent].Value;
        Slot slot = clip != null ? Take(properties.Priority) : null;
        if (slot == null)
        {
            return;
        }
        properties.Volume = volume;
        slot.Properties = properties;
        slot.Object.name = properties.AudioEvent.ToString();
        slot.Track.ActivateAudioSource(true, true);
        slot.Track.SetAudioClip(clip, properties);
        slot.Length = slot.Remaining = slot.Track.TimeToEnd;
        slot.Busy = true;
        slot.Paused = false;
        start(slot.Track);
        if (!slot.Track.IsPlaying)
        {
            Free(slot);
        }
    }

    protected Slot Find(AudioEvent audioEvent)
    {
        return slots.Find(s => s.Busy && s.Properties.AudioEvent == audioEvent && (s.Paused || s.Track.IsPlaying));
    }

    protected void Resume(Slot slot)
    {
        slot.Paused = false;
        slot.Track.Play();
    }

    protected void Free(Slot slot)
    {
        slot.Track.Stop();
        slot.Track.ActivateAudioSource(false, true);
        slot.Busy = slot.Paused = false;
    }

    private Slot Take(int priority)
    {
        Slot slot = slots.Find(s => !s.Busy);
        if (slot == null && slots.Count < MaxTracks)
        {
            var go = new GameObject("AudioTrack");
            Object.DontDestroyOnLoad(go);
            var source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            slot = new Slot { Object = go, Track = new AudioTrack(source) };
            slots.Add(slot);
        }
        else if (slot == null)
        {
            foreach (Slot busy in slots)
            {
                if (busy.Properties.Priority >= priority && (slot == null || busy.Properties.Priority > slot.Properties.Priority))
                {
                    slot = busy;
                }
            }
            if (slot != null)
            {
                Free(slot);
            }
        }
        return slot;
    }

    private void SetVolume(Slot slot)
    {
        slot.Track.Volume = slot.Properties.NeedToFade ? volume * Mathf.Max(slot.Remaining, 0) / slot.Length : volume;
    }
}
