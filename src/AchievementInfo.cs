/*
 * Fills an achievement panel from an Achievement: its name key, a description with optional extra
 * info in parentheses, an icon sprite named by the description key, the done colour, and a score
 * line of XP and sl.
 */
using System.Text;

using UnityEngine;

public class AchievementInfo : UnityBehaviour
{
	public UISprite icon;

	public UILocalize labelDesc;
	public UILocalize labelName;
	public UILabel labelScore;

	public void SetInfo(Achievement achievement)
	{
		labelName.Key = achievement.Name;

		string info = AchievementHelper.GetAdditionalInfo(AchievementHelper.GetAchievementName(achievement));

		if (string.IsNullOrEmpty(info))
		{
			labelDesc.Key = achievement.Description;
		}
		else
		{
			StringBuilder sb = new StringBuilder();
			// The description is translated before the info is appended, because the combined
			// string, not a key, is what gets assigned.
			sb.Append(Localization.instance.Get(achievement.Description)).Append(" (").Append(info).Append(")");

			labelDesc.Key = sb.ToString();
		}

		icon.spriteName = achievement.Description;
		icon.color = AchivementButton.DoneColor;

		labelScore.text = achievement.xp.ToString() + " " + Localization.instance.Get("XP") + " " + achievement.sl;
	}
}
