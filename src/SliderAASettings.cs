/*
 * Shows and sets the anti-aliasing mode with a slider. The slider is loaded from
 * AntiAliasingSettings on awake and on each enable. Outside scene 0 it is locked and greyed. Each
 * change maps the value to one of three modes and updates the shown mode name.
 */
using UnityEngine;

/// <summary>
/// Панелька с настройками, где ползунок AA.
/// </summary>
[AddComponentMenu("GuiBehaviour/Debug/SliderAASettings")]
public class SliderAASettings : UnityBehaviour
{
    public UILocalize CurrentRenderingName;
    public UILabel header;
    public UISprite bg;
    public UISprite thumb;

    /// <summary>
    /// Ползунок.
    /// </summary>
    private UISlider slider;

    /// <summary>
    /// Находимся ли в игре.
    /// </summary>
    private bool inGame;

    /// <summary>
    /// Доступные цвета.
    /// </summary>
    private Color availableColor = new Color(104f / 255f, 192f / 255f, 225f / 255f, 1f);

    /// <summary>
    /// При запуске компонента.
    /// </summary>
    private void Awake()
    {
        this.slider = this.gameObject.GetComponent<UISlider>();
        this.slider.sliderValue = AntiAliasingSettings.SliderValue;
    }

    private void OnEnable()
    {
        // Scene index 0 counts as out of game; any other loaded level counts as in game, where the
        // slider cannot be changed.
        this.inGame = Application.loadedLevel != 0;
        this.slider.sliderValue = AntiAliasingSettings.SliderValue;
        bool enable = !this.inGame;
        // Disabling both colliders blocks input on the track and on the thumb.
        this.slider.collider.enabled = enable;
        this.thumb.cachedTransform.collider.enabled = enable;
        var color = this.inGame ? Color.gray : this.availableColor;
        this.header.color = color;
        this.bg.color = color;
        this.thumb.color = this.inGame ? Color.gray : Color.white;
    }

    /// <summary>
    /// Слайд изменили.
    /// </summary>
    private void OnSliderChange()
    {
        // For example, 0.3 gives None, 0.5 gives x2, and only 1 or more gives x4.
        if (this.slider.sliderValue < 0.5f)
        {
            AntiAliasingSettings.CurrentAntialiasingMode = AAMode.None;
        }
        else if (this.slider.sliderValue < 1.0f)
        {
            AntiAliasingSettings.CurrentAntialiasingMode = AAMode.x2;
        }
        else
        {
            AntiAliasingSettings.CurrentAntialiasingMode = AAMode.x4;
        }

        this.CurrentRenderingName.Key = AntiAliasingSettings.LocalizeKey;
    }
}
