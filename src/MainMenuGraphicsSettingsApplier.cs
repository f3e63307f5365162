using UnityEngine;

/// <summary>
/// Класс, который применяет настройки графики на главном меню
/// </summary>
public class MainMenuGraphicsSettingsApplier : UnityBehaviour
{
    /// <summary>
    /// При создании компонента.
    /// </summary>
    private void Start()
    {
        // Guards against running before a profile or its graphics settings exist.
        if (Profile.Current != null && Profile.Current.GraphicsSettings != null)
        {
            Profile.Current.GraphicsSettings.Apply(true);
        }
    }
}
