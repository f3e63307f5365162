using UnityEngine;

/// <summary>
/// Панелька с настройками, где ползунок лайфбаров.
/// </summary>
[AddComponentMenu("GuiBehaviour/Debug/SliderLifeBar")]
public class SliderLifeBar : UnityBehaviour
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
        this.slider.sliderValue = LifebarSettings.SliderValue;
    }

    private void OnEnable()
    {
        // Re-read on each enable so the panel shows changes made elsewhere while it was hidden.
        this.slider.sliderValue = LifebarSettings.SliderValue;
    }

    /// <summary>
    /// Слайд изменили.
    /// </summary>
    private void OnSliderChange()
    {
        // Three steps: below 0.5 no bars, 0.5 to below 1 only hit units, and 1 all units.
        if (this.slider.sliderValue < 0.5f)
        {
            LifebarSettings.CurrentLifeBarsRendering = LifeBarRenderingType.None;
        }
        else if (this.slider.sliderValue < 1.0f)
        {
            LifebarSettings.CurrentLifeBarsRendering = LifeBarRenderingType.Hitted;
        }
        else
        {
            LifebarSettings.CurrentLifeBarsRendering = LifeBarRenderingType.All;
        }

        this.CurrentRenderingName.Key = LifebarSettings.LocalizeKey;
    }
}
