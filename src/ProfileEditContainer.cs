/*
 * Shows the current profile's avatar and a multi-line stats text. A click on the avatar opens the
 * avatar selection screen instead of AvatarContainer's default save-and-go-back.
 */
using System;
using System.Text;
using UnityEngine;

[AddComponentMenu("Gui/Container/ProfileEditContainer")]
public class ProfileEditContainer : ContainerElementBase
{
	public AvatarContainer avatarContainer;
	private Profile profile;
	public UILabel text;
	public UISprite rankSprite;

	public override void Init()
	{
	}
	
	public void SetProfile(Profile pr)
	{
		profile = pr;
		
		avatarContainer.SetAvatar(profile.Avatar);
		avatarContainer.FixScale();
		avatarContainer.OnClickAction = AvatrClickAction;
		
		var loc = Localization.instance;

		var strBuilder = new StringBuilder();

		strBuilder.Append(loc.Get("Rank_" + ((int)profile.Rank))).Append("\n");
		// Below Overlord, the last rank, XP is shown against the next rank's threshold. At Overlord
		// there is no next rank, so only the total is shown.
		if(pr.Rank < Rank.Overlord)
		{
			var rank = pr.Rank + 1;
			// For example, 150 XP with a next-rank threshold of 400 gives 150/400 followed by the
			// localized XP word.
			strBuilder.AppendFormat("{0}/{1}", pr.Experience, RankHelper.GetRankXp(rank)).Append(loc.Get("XP")).Append("\n");
		} 
		else
		{
			strBuilder.AppendFormat("{0}", pr.Experience).Append(loc.Get("XP")).Append("\n");
		}
		strBuilder.Append(RankHelper.GetRankHP(pr.Rank)).Append(loc.Get("HP")).Append("\n");
		// The totals are the counts of AchievementName and PlayersWeapons enum names. Each is
		// passed as the second format argument, after the profile's own count.
		strBuilder.AppendFormat(loc.Get("achievement_opened"), pr.GetNumOfAchievements(), Enum.GetNames(typeof(AchievementName)).Length).Append("\n");
		strBuilder.AppendFormat(loc.Get("weapons_opened"), pr.GetNumOfWeapons(), Enum.GetNames(typeof(PlayersWeapons)).Length).Append("\n");

		rankSprite.spriteName = "Rank_" + (int)pr.Rank;

		text.text = strBuilder.ToString();
	}

	void AvatrClickAction()
	{
		GuiManager.ShowGUIScreen(GUIScreen.Avatars);
	}
}
