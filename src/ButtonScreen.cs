using UnityEngine;

/// <summary>
/// Opens a menu screen.
/// </summary>
[AddComponentMenu("GuiBehaviour/ButtonScreen")]
public class ButtonScreen : MonoBehaviour
{
	public GUIScreen ScreenToShow;

	void OnClick()
	{
		GuiManager.ShowGUIScreen(ScreenToShow);
	}
}
