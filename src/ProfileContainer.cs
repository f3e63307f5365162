/*
 * Shows one saved profile as a row with avatar, name and rank, and loads that profile on request.
 * All rows share one static selection, so highlighting a row resets the row recorded before it.
 */
using UnityEngine;

[AddComponentMenu("Gui/NGUI extends/ProfileContainer ")]
public class ProfileContainer : ContainerElementBase
{
	static ProfileContainer currentSelectedProfileContainer;

	public UILocalize RankLabel;

	public UILabel ProfileNameLabel;

	public UISprite SriteRank;

	public SelectProfileButton ButtonSelect;

	public UISlicedSprite ProfileContainerBg;
	public UISprite ActiveSprite;
	public UISprite CommonSprite;

	public AvatarContainer avatarContainer;

	private Profile profile;

	public override void Init()
	{
	}
	
	public void SetActive(bool active = false)
	{	
		// The reset row becomes current for a moment, so its own call does not recurse; this row
		// then takes over. The select button is hidden on the active row.
		if(this != currentSelectedProfileContainer && currentSelectedProfileContainer != null)
		{
			currentSelectedProfileContainer.SetActive(false);
		}
		
		currentSelectedProfileContainer = this; 

		ProfileContainerBg.spriteName = active ? ActiveSprite.spriteName : CommonSprite.spriteName;
		ButtonSelect.Show(!active);
	}

	public void SetProfile(Profile p)
	{
		profile = p;
		
		avatarContainer.SetAvatar(profile.Avatar);
		avatarContainer.FixScale();

		ProfileNameLabel.text = profile.ProfileName;
		
		RankLabel.Key = "Rank_" + ((int)profile.Rank);
	}
	
	public void Load()
	{
		ProfileManager.SetActiveProfile(profile);
	}
}
