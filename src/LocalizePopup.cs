/*
 * On awake, sets the selection text of the popup list on this object to the current profile
 * language; the language is only read here, never written back.
 */
using UnityEngine;

/// <summary>
/// Панелька с настройками, где меняем язык.
/// </summary>
[AddComponentMenu("Gui/Controls/LocalizePopup")]
public class LocalizePopup : UnityBehaviour
{
    /// <summary>
    /// Выбор языка.
    /// </summary>
    private UIPopupList list;

    private void Awake()
    {
        this.list = this.GetComponent<UIPopupList>();

        // Without a UIPopupList on this object, nothing is set.
        if (this.list != null)
        {
            switch (Profile.Current.Language)
            {
                case Language.Russian: this.list.selection = "Русский"; break;
                case Language.English: this.list.selection = "English"; break;
                case Language.Spanish: this.list.selection = "Español"; break;
                case Language.Chinese: this.list.selection = "Chinese"; break;
                case Language.German: this.list.selection = "German"; break;
                // Any other language value shows the same text as English.
                default: this.list.selection = "English"; break;
            }
        }
    }
}
