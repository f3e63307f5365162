using UnityEngine;

public class AchievementInfoCloseBtn : UnityBehaviour
{
	/// <summary>
	/// Closes the achievement info through the GUI manager.
	/// </summary>
	void OnClick()
	{
		GuiManager.HideAchievementInfo();
	}
}
