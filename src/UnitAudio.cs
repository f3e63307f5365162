/*
 * Decides which units' engine loops play. CheckDistance refreshes every unit's camera distance and
 * keeps the units whose type has a sound. It sorts them nearest first, plays the ones that qualify
 * and stops the tracks of the rest, adding a UnitAudio to a unit only when it first becomes
 * audible. Play creates the AudioSource and track on first use, restarts the clip only when
 * needed, and refreshes the volume on every call. Disabling the component stops its track.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;

/// <summary>
/// A unit's engine or rotor sound, looping on the unit itself so that it moves with it. Every few
/// seconds CheckDistance lets the four units nearest the camera be heard, within 300 m, and
/// silences the others.
/// </summary>
public class UnitAudio : UnityBehaviour
{
    private const int MaxSounds = 4;
    /// <summary>
    /// Compared against squared distances, so the limit is 300 × 300 = 90000.
    /// </summary>
    private const float HearingDistance = 300f;

    /// <summary>
    /// Only these types take part; Soldier and NavySoldier have no entry, so they never get a
    /// sound. Several vehicles share the Tank loop.
    /// </summary>
    private static readonly Dictionary<UnitName, AudioEvent> Sounds = new Dictionary<UnitName, AudioEvent>
    {
        { UnitName.Engineer, AudioEvent.Engineer }, { UnitName.Hummer, AudioEvent.Hummer }, { UnitName.LPTV7, AudioEvent.LPTV },
        { UnitName.Abrams, AudioEvent.Tank }, { UnitName.M109, AudioEvent.Tank }, { UnitName.Destroyer, AudioEvent.Tank },
        { UnitName.Gepard, AudioEvent.Tank }, { UnitName.Giant, AudioEvent.Tank }, { UnitName.Apache, AudioEvent.RotorApache }
    };

    private AudioTrack track;

    public static void CheckDistance()
    {
        var units = new List<UnitBase>();
        foreach (UnitBase unit in FindObjectsOfType(typeof(UnitBase)))
        {
            unit.UpdateDistanceToCamera();
            if (Sounds.ContainsKey(unit.UnitType))
            {
                units.Add(unit);
            }
        }
        // Ascending order, so the nearest units come first.
        units.Sort((a, b) => a.sqrDistanceToCamera.CompareTo(b.sqrDistanceToCamera));

        int heard = 0;
        foreach (UnitBase unit in units)
        {
            UnitAudio audio = unit.GetComponent<UnitAudio>();
            // heard counts only units that pass the check, so a dead or out-of-range unit never
            // takes one of the four slots. For example, with six live units at 50 to 250 m, the
            // four nearest play and the other two are stopped. A negative distance is never heard.
            if (heard < MaxSounds && !unit.IsDead && unit.sqrDistanceToCamera >= 0
                && unit.sqrDistanceToCamera <= HearingDistance * HearingDistance)
            {
                heard++;
                if (audio == null)
                {
                    audio = unit.gameObject.AddComponent<UnitAudio>();
                }
                audio.Play(Sounds[unit.UnitType]);
            }
            else if (audio != null && audio.track != null)
            {
                audio.track.Stop();
            }
        }
    }

    private void Play(AudioEvent audioEvent)
    {
        if (track == null)
        {
            var source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            track = new AudioTrack(source);
        }
        // A loop already playing the same event is left running; restarting it on every check
        // would cut it back to the start.
        if (!track.IsPlaying || track.AudioEvent != audioEvent)
        {
            var properties = new AudioTrackProperties { AudioEvent = audioEvent, Looped = true, Times = 1, Priority = 128 };
            track.SetAudioClip(AudioSrc.AudioClips[audioEvent].Value, properties);
            track.Play();
        }
        // The volume is read again on each call, so a change to EffectVolume takes effect at the
        // next check.
        track.Volume = AudioManager.EffectVolume;
    }

    private void OnDisable()
    {
        if (track != null)
        {
            track.Stop();
        }
    }
}
