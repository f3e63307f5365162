using UnityEngine;

/// <summary>
/// An achievement on the achievements screen, tinted when earned; a click shows its info.
/// </summary>
[AddComponentMenu("Gui/Container/AchivementButton")]
public class AchivementButton : ContainerElementBase
{
	public static Color DoneColor = new Color(0.69803923f, 0.8666667f, 0.49411765f);

	public UISprite Icon;

	private Achievement achievement;

	public override void Init()
	{
	}

	/// <summary>
	/// The description key doubles as the icon's sprite name, as in AchievementInfo; the button is
	/// named after the achievement's name key.
	/// </summary>
	public void SetAchievement(Achievement a, bool has)
	{
		achievement = a;
		name = a.Name;
		Icon.spriteName = a.Description;
		Icon.color = has ? DoneColor : Color.gray;
	}

	void OnClick()
	{
		GuiManager.ShowAchievementInfo(achievement);
	}
}
