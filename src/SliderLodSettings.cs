using UnityEngine;

/// <summary>
/// Панелька с настройками, где ползунок LOD'ов.
/// </summary>
[AddComponentMenu("GuiBehaviour/Debug/SliderLodSettings")]
public class SliderLodSettings : UnityBehaviour
{
    /// <summary>
    /// Текущий рендеринг.
    /// </summary>
    public UILocalize CurrentRenderingName;

    /// <summary>
    /// Ползунок.
    /// </summary>
    private UISlider slider;

    /// <summary>
    /// При запуске компонента.
    /// </summary>
    private void Awake()
    {
        this.slider = this.gameObject.GetComponent<UISlider>();
        this.slider.sliderValue = LodSettings.SliderValue;
    }

    private void OnEnable()
    {
        // Re-synced on each enable, just like at Awake.
        this.slider.sliderValue = LodSettings.SliderValue;
    }

    /// <summary>
    /// Слайд изменили.
    /// </summary>
    private void OnSliderChange()
    {
        // Only two steps: any value below the right end is Low, and only 1 is High.
        if (this.slider.sliderValue < 1.0f)
        {
            LodSettings.CurrentModelQuality = ModelQuality.Low;
        }
        else
        {
            LodSettings.CurrentModelQuality = ModelQuality.High;
        }

        this.CurrentRenderingName.Key = LodSettings.LocalizeKey;
    }
}
