/*
 * Builds the elements of one menu screen and hands them to a sliding grid. Awake stores the
 * component in a static Instance, and the static SetView works through it. SetView records the
 * grid's page for the screen being left, restores the saved page for the new screen, sets the grid
 * layout and calls one Fill method. Each Fill method replaces Items with fresh elements, mostly
 * created inactive under this transform, and passes them with the restored page to
 * SetViewElements.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Gui/Container/ContentPanelScript")]
public class ContentPanel : UnityBehaviour
{
	public GridSlidable ContainerGrid;
	public GameObject ProfileContainerPrefab;
	public GameObject ProfileEditPrefab;
    public GameObject DailyBonusPrefab;
	public GameObject CreateNewProfilePrefab;
	public GameObject SmallStageInfoPrefab;
	public GameObject BriefingInfoPrefab;
	public GameObject SettingsPanelPrefab;
    public GameObject TabContainerStorePanelPrefab;
    public GameObject WeaponDetailedPanelPrefab;
    public GameObject ShiledDetailedPanelPrefab;
	public GameObject AvatarPrefab;
	public GameObject AchievementPrefab;
	
	public UILabel HeaderLabel;
	public UILocalize HeaderLabelLocalize;
	/// <summary>
	/// Set in Awake; SetView does nothing while it is null.
	/// </summary>
	private static ContentPanel Instance;

	private List<ContainerElementBase> Items = new List<ContainerElementBase>();
	
	/// <summary>
	/// Mission data read on the first stage screen and reused afterwards. If the read returns null,
	/// it stays null and is read again next time.
	/// </summary>
	private static List<LevelMissionInformation> allMissions = null;
	
	/// <summary>
	/// Last grid page for each screen type, so returning to a screen reopens the page it was left
	/// on. Because it is static, it outlives a replaced Instance.
	/// </summary>
	private static Dictionary<ContainerElementType, int> screenHistory = new Dictionary<ContainerElementType, int>();

	/// <summary>
	/// The screen being shown; when it is Hide, leaving it records nothing.
	/// </summary>
	private static ContainerElementType currentScreen = ContainerElementType.Hide;
	
	/// <summary>
	/// The page to open for the screen being built; each Fill method reads it.
	/// </summary>
	private static int screenIndex = 0;
	
	public static void SetView(ContainerElementType viewType)
	{
		if (Instance!= null)
		{
			if(!Instance.ContainerGrid.IsReady)
			{
				Instance.ContainerGrid.Init();
			}
			
			Instance.ContainerGrid.Transform.localPosition = Vector3.zero;
			// Every call resets the grid position and activates the panel before anything else;
			// the Hide case deactivates it again.
			UnityBehaviour.Active(Instance.Transform, true);
			
			// For example, leaving Avatars on page 2 stores Avatars→2, and a later
			// SetView(Avatars) restores page 2; a screen never visited starts at 0.
			if(currentScreen != ContainerElementType.Hide)
			{
				if(screenHistory.ContainsKey(currentScreen))
				{
					screenHistory[currentScreen] = Instance.ContainerGrid.ScreenIndex;
				}
				else
				{
				    screenHistory.Add(currentScreen, Instance.ContainerGrid.ScreenIndex);
				}
			}
			currentScreen = viewType;
			if(screenHistory.ContainsKey(currentScreen))
			{
				screenIndex = screenHistory[currentScreen];
			}
			else
			{
				screenIndex = 0;
			}
			
			switch (viewType)
			{
			case ContainerElementType.ProfileCreate:
				Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 200, 1, 1, new Vector3(0, 0, 0));
				// FillCreateProfiles appends to Items instead of replacing it, so the list is
				// cleared here; in FillProfiles the element is appended after the profile rows.
				Instance.Items = new List<ContainerElementBase>();
				Instance.FillCreateProfiles();
				Instance.HeaderLabelLocalize.Key = "Profiles";
				break;

			case ContainerElementType.Profiles:
				Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 120, 1, 4, new Vector3(0, 0.3f, 0));
				Instance.FillProfiles();
				Instance.HeaderLabelLocalize.Key = "Profiles";
				break;

			case ContainerElementType.ProfileEdit:
				Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 200, 1, 1, new Vector3(0, 0.3f, 0));
				// No header key is set here, because FillProfileForEdit writes the profile name
				// straight into HeaderLabel.
				Instance.FillProfileForEdit();
				break;

			case ContainerElementType.Hide:
				// Hiding empties the grid and deactivates the panel; no Fill method runs.
				Instance.ContainerGrid.SetViewElements(null, 0);
				UnityBehaviour.Active(Instance.Transform, false);
				break;

			case ContainerElementType.StagesCampaign:
				// Campaign and survival share one layout and differ only in which stage list
				// FillStages reads and in the header.
				Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 160, 4, 12, new Vector3(-0.3f, 0.3f, 0));
				Instance.FillStages(true);
				Instance.HeaderLabelLocalize.Key = "Campaign";
				break;
			case ContainerElementType.StagesSurvival:
				Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 160, 4, 12, new Vector3(-0.3f, 0.3f, 0));
				Instance.FillStages(false);
				Instance.HeaderLabelLocalize.Key = "Survival";
				break;

			case ContainerElementType.Briefing:
				Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 160, 1, 1, new Vector3(0, 0, 0));
				Instance.FillBriefing();
				// The header uses the selected stage's name as its localization key.
				Instance.HeaderLabelLocalize.Key =StageSmallContainer.SelectedDetailedInfo.stageName;
				break;
					
			case ContainerElementType.Options:
				Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 160, 1, 1, new Vector3(0, 0, 0));
				Instance.FillSettings();
				Instance.HeaderLabelLocalize.Key = "Options";
				break;

            case ContainerElementType.ShopItems:
                Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 160, 1, 1, new Vector3(0, 0, 0));
                Instance.FillShopItems();
                Instance.HeaderLabelLocalize.Key = "Store";
                break;

            case ContainerElementType.ShopWeaponDetailedItem:
                Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 160, 1, 1, new Vector3(0, 0, 0));
                Instance.FillShopDetailedItemWeapon();
                Instance.HeaderLabelLocalize.Key = "Store";
                break;

            case ContainerElementType.ShopShiledDetailedItem:
                Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 160, 1, 1, new Vector3(0, 0, 0));
                Instance.FillShopDetailedItemShield();
                Instance.HeaderLabelLocalize.Key = "Store";
                break;

			case ContainerElementType.Avatars:
				Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 150, 150, 4, 12, new Vector3(-0.3f, 0.3f, 0));
				Instance.FillAvatars();
				Instance.HeaderLabelLocalize.Key = "ChooseAvatar";
				break;

			case ContainerElementType.Achievements:
				Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 125, 125, 5, 15, new Vector3(-0.3f, 0.3f, 0));
				Instance.FillAchievements();
				Instance.HeaderLabelLocalize.Key = "AchievementsScreen";
				break;
            case ContainerElementType.DailyBonus:
                Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 200, 1, 1, new Vector3(0, 0.3f, 0));
                Instance.FillDailyBonus();
                Instance.HeaderLabelLocalize.Key = "DailyBonusScreen";
                break;
			}
		}
	}

	void Awake() 
	{
		// SetView drives whichever panel ran Awake last.
		Instance = this;
	}
				
	/// <summary>
	/// Adds the new-profile element to the current Items without clearing them, activates it unlike
	/// the other elements, and then gives the grid the whole list.
	/// </summary>
	void FillCreateProfiles()
	{
		// Instantiated without a parent, unlike the elements made through InstantiateAttach.
		var newProfile = (GameObject)Instantiate(CreateNewProfilePrefab);
		newProfile.name = "zNewProfile";
		var newProfileBase = newProfile.GetComponent<ContainerElementBase>();
		Items.Add(newProfileBase);
		UnityBehaviour.Active(newProfile, true);


		ContainerGrid.SetViewElements(Items, screenIndex);
	}

	/// <summary>
	/// One row per saved profile, the current one highlighted, and the new-profile element after them.
	/// </summary>
	void FillProfiles()
	{
		Items = new List<ContainerElementBase>();
		ProfileContainer current = null;
		foreach (var profile in ProfileManager.Profiles)
		{
			var row = InstantiateAttach<ProfileContainer>(Transform, ProfileContainerPrefab, Vector3.zero, Quaternion.identity, false);
			row.SetProfile(profile);
			Items.Add(row);
			Active(row.Transform, false);
			if (profile == Profile.Current)
			{
				current = row;
			}
		}
		FillCreateProfiles();
		// The highlight is set after the grid has its elements; when no row matches the current
		// profile, no row is highlighted.
		if (current != null)
		{
			current.SetActive(true);
		}
	}

	void FillProfileForEdit()
	{
		Items = new List<ContainerElementBase>();

		// Created without a parent; SetProfile fills in the current profile's avatar and stats.
		var go = (GameObject)Instantiate(ProfileEditPrefab);

		var profileEdit = go.GetComponent<ProfileEditContainer>();
		profileEdit.SetProfile(Profile.Current);
		Items.Add(profileEdit);
		UnityBehaviour.Active(go, false);

		
		ContainerGrid.SetViewElements(Items, screenIndex);

		HeaderLabel.text = Profile.Current.ProfileName;
	}

	void FillDailyBonus()
	{
		Items = new List<ContainerElementBase>();

		var go = (GameObject)Instantiate(DailyBonusPrefab);

		var dailyBonus = go.GetComponent<DailyBonusContainer>();
	    // Init is called explicitly here, and that is where DailyBonusContainer fills its icons
	    // and text.
	    dailyBonus.Init();
		Items.Add(dailyBonus);
		UnityBehaviour.Active(go, false);

		
		ContainerGrid.SetViewElements(Items, screenIndex);
	}

	/// <summary>
	/// Lists every campaign or survival stage of all loaded missions, in mission order, and passes
	/// each one the opened stage of Level0 for that mode.
	/// </summary>
	void FillStages(bool isCampaign)
	{
		if(allMissions == null)
		{
			allMissions = MissionManager.ReadAllMissionInformation();
		}
		if(allMissions == null)
		{
			Debug.LogError("Error: Not mission information has been loaded see log for details");
			// Returns before Items or the grid are touched, so the grid keeps whatever it was last
			// given.
			return;
		}

		var openedStage = Profile.Current.GetOpenedStage(Level.Level0, isCampaign);

		Items = new List<ContainerElementBase>();
		for (int i = 0; i < allMissions.Count; i++) 
		{
			if(allMissions[i] != null)
			{
			    List<StageInformation> selectedStages = new List<StageInformation>();
				if(isCampaign)
				{
					selectedStages = allMissions[i].CampaignStages;
				}
				else
				{
					selectedStages = allMissions[i].SurvivalStages;
				}

				foreach (var smallInfo in selectedStages) 
				{
					StageSmallContainer container = InstantiateAttach<StageSmallContainer>(Transform, SmallStageInfoPrefab, Vector3.zero, Quaternion.identity, false);
					container.SetInfo(smallInfo, openedStage);
					Items.Add(container);
					Active(container.Transform, false);
				}
			}
		}
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	void FillBriefing()
	{
		Items = new List<ContainerElementBase>();
		// The stage is the one StageSmallContainer recorded as selected; without it an error is
		// logged and the grid is not updated.
		if(StageSmallContainer.SelectedDetailedInfo != null)
		{
			BriefingInfoContainer briefing = InstantiateAttach<BriefingInfoContainer>(Transform, BriefingInfoPrefab, Vector3.zero, Quaternion.identity, false);

		    briefing.SetInfo(StageSmallContainer.SelectedDetailedInfo);
			Items.Add(briefing);
			Active(briefing.Transform, false);
			ContainerGrid.SetViewElements(Items, screenIndex);
		}
		else
		{
			Debug.LogError("Error: Can't show briefing cause no stage was selected");
		}
	}
	
	void FillSettings()
	{
		Items = new List<ContainerElementBase>();
		
		// The settings and store screens each show a single TabContainer built from its own prefab
		// and set up by SetView.
		var tabContainer = InstantiateAttach<TabContainer>(Transform, SettingsPanelPrefab, Vector3.zero, Quaternion.identity, false);
		Items.Add(tabContainer);
		tabContainer.SetView();
		Active(tabContainer.Transform, false);
		
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	void FillShopItems()
	{
		Items = new List<ContainerElementBase>();
		
		var tabContainer = InstantiateAttach<TabContainer>(Transform, TabContainerStorePanelPrefab, Vector3.zero, Quaternion.identity, false);
		Items.Add(tabContainer);
		tabContainer.SetView();
		Active(tabContainer.Transform, false);
		
		ContainerGrid.SetViewElements(Items, screenIndex);
	}

    void FillShopDetailedItemWeapon()
    {
        Items = new List<ContainerElementBase>();

        // The detailed weapon and shield screens show whichever item TabGridContainer holds in its
        // static fields.
        var weaponDetailed = InstantiateAttach<WeaponDetailedInfo>(Transform, WeaponDetailedPanelPrefab, Vector3.zero, Quaternion.identity, false);
        Items.Add(weaponDetailed);
        weaponDetailed.SetInfo(TabGridContainer.DetailedInfoWeapon);
        Active(weaponDetailed.Transform, false);

        ContainerGrid.SetViewElements(Items, screenIndex);
    }

    void FillShopDetailedItemShield()
    {
        Items = new List<ContainerElementBase>();

        var shiledDetailed = InstantiateAttach<ShieldDetailedInfo>(Transform, ShiledDetailedPanelPrefab, Vector3.zero, Quaternion.identity, false);
        Items.Add(shiledDetailed);
        shiledDetailed.SetInfo(TabGridContainer.DetailedInfoShiled);
        Active(shiledDetailed.Transform, false);

        ContainerGrid.SetViewElements(Items, screenIndex);
    }

	void FillAvatars()
	{
		Items = new List<ContainerElementBase>();
		// One element for each avatar index from 0 to AvatarsCount - 1. OnClickAction is left
		// unset, so clicking one stores that avatar on the current profile.
		for (int i = 0; i < AvatarHelper.AvatarsCount; i++) 
		{
			var avatar = InstantiateAttach<AvatarContainer>(Transform, AvatarPrefab, Vector3.zero, Quaternion.identity, false);
			
			avatar.SetAvatar(i);
			Items.Add(avatar);
			Active(avatar.Transform, false);
		}
		
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	void FillAchievements()
	{
		Items = new List<ContainerElementBase>();
	
		// Walks every AchievementName value; a value for which AchievementHelper returns no
		// achievement gets no button.
		var values = System.Enum.GetValues(typeof(AchievementName));
		
		foreach (var value in values)
		{
			var achievement = AchievementHelper.GetAchievement((AchievementName)value);
	        if(achievement != null)
			{
				var achievementContainer = InstantiateAttach<AchivementButton>(Transform, AchievementPrefab, Vector3.zero, Quaternion.identity, false);
				
				// Each button is told whether the current profile already has that achievement.
				achievementContainer.SetAchievement(achievement,Profile.Current.HasAchievement((AchievementName)value) );
				Items.Add(achievementContainer);
				Active(achievementContainer.Transform, false);
			}
		}
		
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
}
