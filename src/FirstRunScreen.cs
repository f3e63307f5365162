/*
 * Places the first-run screen at the UI camera's near plane; closing it hides the screen and shows
 * the current GUI screen again.
 */
using UnityEngine;

[AddComponentMenu("Gui/Background/FirstRunScreen")]
public class FirstRunScreen : UnityBehaviour
{
    void Awake()
    {
        Transform.localPosition = new Vector3(0, 0, GuiManager.Instance.UiCamera.near);
    }

    public void Close()
    {
        GuiManager.ShowFirstRunScreen(false);
        GuiManager.ShowGUIScreen(GuiManager.CurrentScreen);
    }
}
