using Assets.Scripts.Audio;

/// <summary>
/// Sounds not placed in the world: the camera's effects, and (a second instance) the music.
/// </summary>
public class CameraAudioManager : AudioChannel
{
    /// <summary>
    /// A shot: the event plays on one track, which each call starts again.
    /// </summary>
    public void PlayAudioClip(AudioEvent audioEvent, bool looped, float times, bool needToFade, int priority)
    {
        StopAudioClip(audioEvent);
        PlayAudioClipMulti(audioEvent, looped, times, needToFade, priority);
    }

    /// <summary>
    /// Plays along with the other sounds; a call while the event still plays is dropped (so weapons
    /// call it every frame of an animation) and a paused one resumes.
    /// </summary>
    public void PlayAudioClipMulti(AudioEvent audioEvent, bool looped, float times, bool needToFade, int priority)
    {
        Slot slot = Find(audioEvent);
        if (slot == null)
        {
            var properties = new AudioTrackProperties { AudioEvent = audioEvent, Looped = looped, Times = times, NeedToFade = needToFade, Priority = priority };
            Play(properties, track => track.Play());
        }
        else if (slot.Paused)
        {
            Resume(slot);
        }
    }

    /// <summary>
    /// One tune at a time: the others stop, and the same tune keeps playing.
    /// </summary>
    public void PlayAudioClipMusic(AudioEvent audioEvent, bool looped, float times, bool needToFade, int priority)
    {
        foreach (Slot slot in slots)
        {
            if (slot.Busy && slot.Properties.AudioEvent != audioEvent)
            {
                Free(slot);
            }
        }
        PlayAudioClipMulti(audioEvent, looped, times, needToFade, priority);
    }
}
