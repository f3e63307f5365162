using Assets.Scripts.Audio;
using UnityEngine;

/// <summary>
/// Reload sounds of a gun: each event plays once when the reload passes its point (0..1).
/// </summary>
public class WeaponAudio : MonoBehaviour
{
    public AudioEvent[] ReloadEvents = new AudioEvent[0];
    public float[] ReloadEventPoints = new float[0];

    private int played = 0;

    public void UpdateReload(float reloadPercent01)
    {
        while (played < ReloadEvents.Length && played < ReloadEventPoints.Length && reloadPercent01 >= ReloadEventPoints[played])
        {
            AudioManager.PlayAudioClipMulti(ReloadEvents[played], false, 1, false, 7);
            played++;
        }
    }

    public void ResetReloadEvents()
    {
        played = 0;
    }
}
