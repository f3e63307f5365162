using UnityEngine;

/// <summary>
/// Панелька с настройками, где флажок выбора акселерометра.
/// </summary>
[AddComponentMenu("Gui/Controls/CheckBoxAccelerInput")]
public class CheckBoxAccelerInput : UnityBehaviour
{
    /// <summary>
    /// Флажок.
    /// </summary>
    public UICheckbox CheckBoxControl;

    /// <summary>
    /// При запуске компонента.
    /// </summary>
    private void Awake()
    {
        // Seeds the box from the stored input mode so the panel opens showing the current choice.
        CheckBoxControl.isChecked = InputManager.IsAccelerometrInput;
    }

    /// <summary>
    /// Нажали ли?
    /// </summary>
    private void OnActivate(bool isActive)
    {
        // Writes straight through on every toggle, so the change takes effect with no separate
        // apply step.
        InputManager.IsAccelerometrInput = isActive;
    }
}
