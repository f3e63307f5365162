using UnityEngine;

/// <summary>
/// Панелька с настройками, где ползунок сложности.
/// </summary>
[AddComponentMenu("GuiBehaviour/Debug/SliderDifficulty")]
public class SliderDifficulty : UnityBehaviour
{
    /// <summary>
    /// Название сложности.
    /// </summary>
    public UILocalize DifficultyName;

    /// <summary>
    /// Надпись с названием сложности.
    /// </summary>
    public UILabel DifficultyNameLabel;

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
        // Sets the start position from the stored difficulty.
        this.slider.sliderValue = Difficulty.SliderValue;
    }

    /// <summary>
    /// Слайд изменили.
    /// </summary>
    private void OnSliderChange()
    {
        // Three steps: below 0.5 is the lowest mode, 0.5 to below 1 is the middle, and 1 is the
        // highest.
        if (this.slider.sliderValue < 0.5f)
        {
            Difficulty.CurrentMode = DifficultyMode.Dumbass;
        }
        else if (this.slider.sliderValue < 1.0f)
        {
            Difficulty.CurrentMode = DifficultyMode.Schoolboy;
        }
        else
        {
            Difficulty.CurrentMode = DifficultyMode.Realman;
        }

        // The mode name is used as the localization key, so renaming a mode changes which text is
        // looked up.
        this.DifficultyName.Key = Difficulty.CurrentMode.ToString();
        // The label colour comes from Difficulty after the mode is set, so it matches the new
        // mode.
        this.DifficultyNameLabel.color = Difficulty.ModeColor;
    }
}
