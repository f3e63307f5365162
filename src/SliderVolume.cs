using UnityEngine;

/// <summary>
/// Панелька с настройками, где ползунок громкости.
/// </summary>
[AddComponentMenu("GuiBehaviour/Debug/SliderVolume")]
public class SliderVolume : UnityBehaviour
{
    /// <summary>
    /// Громкость.
    /// </summary>
    public VolumeOf Vol;
    
    /// <summary>
    /// Ползунок.
    /// </summary>
    private UISlider slider;
    
    /// <summary>
    /// При запуске компонента.
    /// </summary>
    private void Start()
    {
        this.slider = this.gameObject.GetComponent<UISlider>();
        if (this.Vol == VolumeOf.Music)
        {
            // Takes its start value from the audio manager once; later outside changes are
            // overwritten by Update.
            this.slider.sliderValue = AudioManager.MusicVolume;
        }
        else
        {
            this.slider.sliderValue = AudioManager.EffectVolume;
        }
    }

    /// <summary>
    /// При обновлении.
    /// </summary>
    private void Update()
    {
        // Writes the slider value to the audio manager every frame, not only when it changes.
        if (this.Vol == VolumeOf.Music)
        {
            AudioManager.MusicVolume = this.slider.sliderValue;
        }
        else
        {
            AudioManager.EffectVolume = this.slider.sliderValue;
        }
    }
}
