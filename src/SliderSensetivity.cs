/*
 * Edits one axis of InputManager.Sensetivity, chosen by Direction, using a slider for its size and
 * a checkbox for its sign. Start and OnEnable split the stored axis into an inverted flag and an
 * absolute slider value. Slider changes and checkbox toggles write back the clamped size times -1
 * or 1, and the other axis is left as it was.
 */
using UnityEngine;

/// <summary>
/// Панелька с настройками, где ползунок чувствительности управления.
/// </summary>
[AddComponentMenu("GuiBehaviour/Debug/SliderSensetivity")]
public class SliderSensetivity : UnityBehaviour
{
    /// <summary>
    /// ось вдоль которой действует чувствительность.
    /// </summary>
    public SliderDir Direction;

    /// <summary>
    /// Ползунок.
    /// </summary>
    private UISlider slider;

    /// <summary>
    /// Чекбокс указывающий на инверсию осей.
    /// </summary>
    public UICheckbox checkBox;

    /// <summary>
    /// Инвертирован ли элемент управления.
    /// </summary>
    private bool Inverted;

    private void Start()
    {
        this.slider = this.gameObject.GetComponent<UISlider>();
        if (this.Direction == SliderDir.X)
        {
            // A negative stored value means inverted; Mathf.Sign returns 1 for zero, so zero
            // counts as not inverted.
            this.Inverted = Mathf.Sign(InputManager.Sensetivity.x) < 0f;
            this.slider.sliderValue = Mathf.Abs(InputManager.Sensetivity.x);
        }
        else
        {
            this.Inverted = Mathf.Sign(InputManager.Sensetivity.y) < 0f;
            this.slider.sliderValue = Mathf.Abs(InputManager.Sensetivity.y);
        }

        // Only Start syncs the checkbox; OnEnable refreshes the flag and the slider but leaves the
        // checkbox as it was.
        this.checkBox.isChecked = this.Inverted;
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on first activation, so the slider may not be cached yet.
        if (this.slider == null)
        {
            this.slider = this.gameObject.GetComponent<UISlider>();
        }

        if (this.Direction == SliderDir.X)
        {
            this.Inverted = Mathf.Sign(InputManager.Sensetivity.x) < 0f;
            this.slider.sliderValue = Mathf.Abs(InputManager.Sensetivity.x);
        }
        else
        {
            this.Inverted = Mathf.Sign(InputManager.Sensetivity.y) < 0f;
            this.slider.sliderValue = Mathf.Abs(InputManager.Sensetivity.y);
        }
    }

    /// <summary>
    /// Слайд изменили.
    /// </summary>
    private void OnSliderChange()
    {
        if (this.slider == null)
        {
            this.slider = this.gameObject.GetComponent<UISlider>();
        }

        if (this.Direction == SliderDir.X)
        {
            // The size is clamped to 0.1..3 before the sign is applied. For example, a slider at
            // 0.05 with inversion gives -0.1, and 0.8 gives 0.8. The two-argument Vector3 sets z
            // to zero.
            InputManager.Sensetivity = new Vector3(Mathf.Clamp(this.slider.sliderValue, 0.1f, 3f) * (this.Inverted ? -1 : 1), InputManager.Sensetivity.y);
        }
        else
        {
            InputManager.Sensetivity = new Vector3(InputManager.Sensetivity.x, Mathf.Clamp(this.slider.sliderValue, 0.1f, 3f) * (this.Inverted ? -1 : 1));
        }
    }

    /// <summary>
    /// Смена состояния чекбокса
    /// </summary>
    /// <param name="isActive">Состояние</param>
    private void OnActivate(bool isActive)
    {
        // The axis is rewritten at once so the new sign takes effect without moving the slider.
        this.Inverted = isActive;
        if (this.Direction == SliderDir.X)
        {
            InputManager.Sensetivity = new Vector3(Mathf.Clamp(this.slider.sliderValue, 0.1f, 3f) * (this.Inverted ? -1 : 1), InputManager.Sensetivity.y);
        }
        else
        {
            InputManager.Sensetivity = new Vector3(InputManager.Sensetivity.x, Mathf.Clamp(this.slider.sliderValue, 0.1f, 3f) * (this.Inverted ? -1 : 1));
        }
    }
}
