using UnityEngine;

/// <summary>
/// Управление слайдером-табличкой.
/// </summary>
[AddComponentMenu("Gui/Controls/Slider control")]
public class SliderControl : UnityBehaviour
{
    /// <summary>
    /// Задний фон.
    /// </summary>
    public Transform BgTrans;

    /// <summary>
    /// Второй задник.
    /// </summary>
    public Transform Fg2Trans;

    /// <summary>
    /// Передний фон.
    /// </summary>
    public Transform FgTrans;
    
    /// <summary>
    /// Имя слайдера.
    /// </summary>
    public UILocalize SliderName;

    /// <summary>
    /// Значение слайдера.
    /// </summary>
    public UILabel SliderValue;

    /// <summary>
    /// Макcимальная длина заднего фона.
    /// </summary>
    private float maxValueScaleX;

    /// <summary>
    /// При запуске компонента.
    /// </summary>
    public void Awake()
    {
        // The background width read at Awake is the full scale; changing that scale later has no
        // effect.
        this.maxValueScaleX = this.BgTrans.localScale.x;
    }

    /// <summary>
    /// Устанавливаем информацию в подсказку.
    /// </summary>
    public void SetInfo(string localizeKey, float value, float nextValue, float maxValue, bool showValue = false)
    {
        // The ratio is clamped to 0..1, with 0.1 added so an empty bar stays visible; with full 2,
        // value 5 and max 10 the scale is 1.1.
        this.FgTrans.localScale = new Vector3(this.maxValueScaleX * Mathf.Clamp01(value / maxValue) + 0.1f, this.FgTrans.localScale.y, this.FgTrans.localScale.z);
        // The second bar shows the next value on the same scale, so the gap between the bars is
        // the gain.
        this.Fg2Trans.localScale = new Vector3(this.maxValueScaleX * Mathf.Clamp01(nextValue / maxValue) + 0.1f, this.Fg2Trans.localScale.y, this.Fg2Trans.localScale.z);

        this.SliderName.Key = localizeKey;
        // With showValue false the number is hidden and only the name is shown.
        this.SliderValue.text = showValue ? value.ToString() : string.Empty;
    }
}
