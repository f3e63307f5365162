using UnityEngine;

/// <summary>
/// Панелька с настройками, где флажок выбора рендеринга травы.
/// </summary>
[AddComponentMenu("Gui/Controls/CheckBoxGrassRendering")]
public class CheckBoxGrassRendering : UnityBehaviour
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
        // Seeds the box from the current profile, so it assumes a profile with graphics settings
        // is already loaded.
        CheckBoxControl.isChecked = Profile.Current.GraphicsSettings.GrassRendering;
    }

    /// <summary>
    /// Нажали ли?
    /// </summary>
    private void OnActivate(bool isActive)
    {
        // Changes the profile setting at once; nothing here applies or saves the graphics
        // settings.
        Profile.Current.GraphicsSettings.GrassRendering = isActive;
    }
}
