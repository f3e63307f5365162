using Assets.Scripts.Audio;
using UnityEngine;

/// <summary>
/// Sounds at a world position, heard only within their range of the camera's listener.
/// </summary>
public class PositionAudioManager : AudioChannel
{
    public void PlayAudioClip(AudioEvent audioEvent, Vector3 position, float maxDistance, bool looped, int priority)
    {
        var properties = new AudioTrackProperties { AudioEvent = audioEvent, Looped = looped, Times = 1, Priority = priority, Position = position, MaxDistance = maxDistance };
        Play(properties, track => track.PlayAtPosition(properties.Position, properties.MaxDistance));
    }
}
