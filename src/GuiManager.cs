/*
 * Runs the game's NGUI menus and in-game overlays from one scene object and a set of static fields
 * and methods. The first GuiManager to wake becomes Instance, finds or creates each panel from its
 * prefab, and stores it in a static field. Static calls then switch those panels on and off.
 * NavigationState works as a stack of GUIScreen values: ShowGUIScreen pushes onto it, while
 * HistoryBack and the back key in Update pop it and re-show the new top. Screens and one alert
 * requested before the panels exist are queued and replayed during Init, and game state changes
 * reach the UI through the OnGameStateChanged event handler.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets;
using Assets.Scripts.Audio;
using ExtensionMethods;

public class GuiManager : UnityBehaviour
{
	/// <summary>
	/// The current screen is the last entry of NavigationState, or GUIScreen.none when the list is
	/// empty. For example, [MainMenuScreen, ShopScreen] yields ShopScreen.
	/// </summary>
	public static GUIScreen CurrentScreen
	{
		get
		{
			if (NavigationState.Count > 0)
			{
				return NavigationState[NavigationState.Count - 1];
			}
			else
			{
				return GUIScreen.none;
			}
		}
	}

	/// <summary>
	/// Set once in Init by the first GuiManager to wake; any later GuiManager destroys its own
	/// GameObject, so static helpers null-check this before touching panels.
	/// </summary>
	public static GuiManager Instance { get; private set; }

	public static bool LifeBarCameraEnabled
	{
		get
		{
			if (Instance != null && Instance.LifeBarCamera != null)
			{
				return Instance.LifeBarCamera.enabled;
			}
			return false;
		}
		// In GUI life-bar rendering mode only disabling reaches the camera and a request to enable
		// is ignored; in every other mode the value is applied as given, and with no instance or
		// camera nothing happens.
		set
		{
			if (LifebarSettings.CurrentLifeBarsRendering != LifeBarRenderingType.GUI)
			{
				if (Instance != null && Instance.LifeBarCamera != null)
				{
					Instance.LifeBarCamera.enabled = value;
				}
			}
			else
			{
				if (value == false)
				{
					if (Instance != null && Instance.LifeBarCamera != null)
					{
						Instance.LifeBarCamera.enabled = value;
					}
				}
			}
		}
	}

	public static bool GuiCameraEnabled
	{
		get
		{
			if (Instance != null && Instance.UiCamera != null)
			{
				return Instance.UiCamera.enabled;
			}
			return false;
		}

		set
		{
			if (Instance != null && Instance.UiCamera != null)
			{
				Instance.UiCamera.enabled = value;
			}
		}
	}

	/// <summary>
	/// Inspector prefabs; Init first looks for a child with the same name as each prefab and
	/// instantiates the prefab only when no such child exists.
	/// </summary>
	public GameObject ContentPanelPrefab;
	public GameObject UpperStaticPanelPrefab;
	public GameObject MainMenuUIPrefab;
	public GameObject EscMenuPrefab;
	public GameObject IngameUIprefab;
	public GameObject AircraftWeaponsUIprefab;
	public GameObject SwitchWeaponsUIprefab;
	public GameObject AlertUiPrefab;
	public GameObject NewsDialogPrefab;
	public GameObject AchievementPrefab;
	public GameObject AchievementInfoPrefab;

	public GameObject LoadingScreenPrefab;
	public GameObject MainMenuBackgroundPrefab;
	public GameObject EmpEffectPrefab;
	public GameObject StageCompletePrefab;
	public GameObject StageFailedPrefab;
	public GameObject FirstRunScreenPrefab;
	public GameObject WarningEnagagePrefab;
	public GameObject HighRankUnitUIPrefab;
	public GameObject NearDeathEffectPrefab;
	public GameObject SniperRiffleAim;
	public GameObject CoolDownCompletePrefab;

	public Camera UiCamera;
	public Camera LifeBarCamera;
	/// <summary>
	/// Loaded through Resources.Load, so the prefab has to sit at this path under a Resources
	/// folder.
	/// </summary>
	private static string KillInfoPerefabPath = "Prefabs/UI/KillInfo";

	/// <summary>
	/// Pool of kill-info labels, capped at MaxCacheLabels and reused round-robin once that cap is
	/// reached.
	/// </summary>
	private static List<KillInfoLabels> CacheLabels = new List<KillInfoLabels>();
	private static HashSet<HighRankUnitSpriteControl> HighRankUnitsMarks = new HashSet<HighRankUnitSpriteControl>();
	/// <summary>
	/// This cap of 5 also limits how many high-rank unit marks RegisterHighRankUnit will create.
	/// </summary>
	private static int MaxCacheLabels = 5;

	/// <summary>
	/// Panel references are static, so they outlive a particular GuiManager; Init fills in only the
	/// ones that are still null.
	/// </summary>
	private static ContentPanel ContentPanelScript;
	private static GameObject UpperStaticPanel;
	private static GameObject MainMenuUI;
	private static GameObject EscMenuUI;
	private static GameObject AircraftWeaponsUI;
	private static GameObject AlertUi;
	private static GameObject NewsDialog;
	private static GameObject AchievementUI;
	private static GameObject AchievementInfoUI;
	private static WeaponsSwitchContainer SwitchWeaponsUI;
	private static GameObject IngameUi;
	private static EmpEffect empEffect;
	private static StageComplete stageCompleteScript;
	private static StageFailed stageFailedScript;
	private static LoadingScreen loadingScreen;
	/// <summary>
	/// Holds only the most recent alert requested before AlertUi exists, so an earlier pending one
	/// is overwritten; skipHide is not kept.
	/// </summary>
	private static AlertDialogInitParams AlertBeforeInitDelayedParams;
	private static GameObject NearDeathObject;
	private static GameObject FirstRunScreenObject;
	private static SniperRiffleAim SniperAim;
	private static CooldownComplete CoolDownCompleteObject;

	/// <summary>
	/// Used as a stack whose last element is the visible screen; a screen equal to the current one,
	/// or FirstRunScreen, is never pushed.
	/// </summary>
	private static List<GUIScreen> NavigationState = new List<GUIScreen>();
	private static List<GUIScreen> DelayInitializedScreens = new List<GUIScreen>();
	/// <summary>
	/// While true, GameStateManager_OnGameStateChanged returns at once, so state changes do not
	/// replace the first-run screen.
	/// </summary>
	private static bool FirstRunScreenShow = false;
	public bool UseBGImage = true;

	/// <summary>
	/// The effect object is created on first use and toggled only when its active state differs
	/// from the request.
	/// </summary>
	public static void ShowNearDeathEffect(bool show)
	{
		if (Instance != null)
		{
			if (NearDeathObject == null)
			{
				NearDeathObject = InstantiateAttach(Instance.Transform, Instance.NearDeathEffectPrefab, Vector3.zero, Quaternion.identity, false);
			}
			if (NearDeathObject.activeSelf != show)
			{
				Active(NearDeathObject, show);
			}
		}
	}

	/// <summary>
	/// Picks the first inactive pooled label; if none is free, a new one is created while fewer
	/// than 5 exist, otherwise the oldest at index 0 is taken and moved to the end. For example,
	/// with five busy labels [a,b,c,d,e], a is reinitialised and the list becomes [b,c,d,e,a].
	/// </summary>
	public static void ShowKillUnitInfos(int money, int experience, Vector3 WSPosition)
	{
		if (Instance != null)
		{
			KillInfoLabels KILInfo = null; ;
			foreach (var item in CacheLabels)
			{
				if (!item.IsActive)
				{
					KILInfo = item;
					break;
				}
			}

			if (KILInfo == null)
			{
				if (CacheLabels.Count < MaxCacheLabels)
				{
					// New labels hang under the UI camera and start inactive; Init below receives
					// the values to display.
					GameObject GO = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(KillInfoPerefabPath));
					GO.transform.parent = Instance.UiCamera.transform;
					KILInfo = GO.GetComponent<KillInfoLabels>();
					CacheLabels.Add(KILInfo);
					UnityBehaviour.Active(GO, false);
				}
				else
				{
					KILInfo = CacheLabels[0];
					CacheLabels.RemoveAt(0);
					CacheLabels.Add(KILInfo);
				}
			}
			if (KILInfo != null)
			{
				// Scale is reset on every reuse, and Init receives a random 2D offset with x in
				// [-1,1] and y in [0,1] together with the world position.
				KILInfo.Transform.localScale = new Vector3(20, 20, 1);
				KILInfo.Init(money, experience, new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0f, 1f)), WSPosition);
			}
		}
		else
		{
			Debug.LogError("Error: can't show kill info labels cause Instance == null");
		}
	}

	/// <summary>
	/// Moves a point from bottom-left screen coordinates to centre-relative ones. On a 1920x1080
	/// screen, (960,540) becomes (0,0) and (0,0) becomes (-960,-540).
	/// </summary>
	public static Vector2 PointScreenFromCornerToCenter(Vector2 point)
	{
		Vector2 size = new Vector2(Screen.width, Screen.height);
		Vector2 sizeHalf = size / 2;
		return point - sizeHalf;
	}

	/// <summary>
	/// Returns the squared distance, which avoids a square root; compare it with a squared radius.
	/// For (0,0) on 1920x1080 the result is 960²+540² = 1213200.
	/// </summary>
	public static float SqrOffsetFromScreenCenter(Vector2 point)
	{
		Vector2 result = PointScreenFromCornerToCenter(point);
		return result.sqrMagnitude;
	}

	/// <summary>
	/// ShowGUIScreen(none) hides the panels, destroys any earlier result screen and clears history.
	/// StageComplete is then pushed straight onto the stack without going through ShowGUIScreen, so
	/// no panel switching happens for it here.
	/// </summary>
	public static void ShowStageCompleteScreen(bool complete, string text, List<Bonus> achieved, List<Bonus> all)
	{
		ShowNearDeathEffect(false);
		LifeBarIndicator.UnlinkAll();
		ShowGUIScreen(GUIScreen.none);
		ClearNavigationHistory();
		NavigationState.Add(GUIScreen.StageComplete);
		if (complete)
		{
			stageCompleteScript = InstantiateAttach<StageComplete>(Instance.Transform, Instance.StageCompletePrefab, Vector3.zero, Quaternion.identity, false);
			stageCompleteScript.Show(text, achieved, all);
		}
		else
		{
			stageFailedScript = InstantiateAttach<StageFailed>(Instance.Transform, Instance.StageFailedPrefab, Vector3.zero, Quaternion.identity, false);
		}
	}

	/// <summary>
	/// Writes the achievement's Name into the first UILocalize key and its Description into the
	/// first UISprite name, inactive children included, then passes the panel to Active twice: once
	/// with true, and once with false and 3f. The level is only logged.
	/// </summary>
	public static void ShowAchievementUnlock(AchievementName name, int level)
	{
		AudioManager.PlayAudioClipMusic(AudioEvent.Achivement);
		var achievement = AchievementHelper.GetAchievement(name);

		var localizeText = AchievementUI.gameObject.GetComponentsInChildren<UILocalize>( true );
		if (localizeText.Length > 0)
		{
			localizeText[0].Key = achievement.Name;
		}
		var sprites = AchievementUI.gameObject.GetComponentsInChildren<UISprite>( true );
		if (sprites.Length > 0)
		{
			sprites[0].spriteName = achievement.Description;
		}
		Active(AchievementUI, true);
		Active(AchievementUI, false, 3f);
		Debug.Log("Achievement unlocked \"" + name + "\" " + level + " grade");
	}

	/// <summary>
	/// Asks the mark set for a reusable mark, passing the unit rank as an int. If none is returned,
	/// a new mark is created under this object's parent while fewer than 5 exist; past that cap the
	/// unit gets no mark.
	/// </summary>
	public static void RegisterHighRankUnit(UnitBase unit)
	{
		if (Instance != null)
		{
			var item = HighRankUnitsMarks.Free((int)unit.UnitRank);
			if (item == null)
			{
				if (HighRankUnitsMarks.Count < MaxCacheLabels)
				{
					item = InstantiateAttach<HighRankUnitSpriteControl>(Instance.Transform.parent, Instance.HighRankUnitUIPrefab, Vector3.zero, Quaternion.identity, false);
					item.Attach(unit);
					HighRankUnitsMarks.Add(item);
				}
			}
			else
			{
				item.Attach(unit);
			}
		}
	}

	/// <summary>
	/// Before Instance exists the request is queued and replayed in Init. Each call first hides the
	/// in-game, aircraft-weapons and switch-weapons panels, so every case re-enables only what it
	/// needs.
	/// </summary>
	public static void ShowGUIScreen(GUIScreen screen)
	{
		if (Instance == null)
		{
			DelayInitializedScreens.Add(screen);
			return;
		}

		if (screen != CurrentScreen && screen != GUIScreen.FirstRunScreen)
		{
			NavigationState.Add(screen);
		}
		Active(IngameUi, false);

		Active(AircraftWeaponsUI, false);
		Active(SwitchWeaponsUI.Transform, false);
		// Most cases follow one pattern: show the upper panel, set the content view, and hide the
		// main menu and the escape menu.
		switch (screen)
		{
			case GUIScreen.AchievementsScreen:
				Active(UpperStaticPanel, true);

				ContentPanel.SetView(ContainerElementType.Achievements);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.AllProfilesScreeen:
				Active(UpperStaticPanel, true);

				ContentPanel.SetView(ContainerElementType.Profiles);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			// This case leaves the content panel and the escape menu as they were, and the screen
			// is not pushed onto the history.
			case GUIScreen.FirstRunScreen:
				Active(UpperStaticPanel, false);
				Active(MainMenuUI, false);
				ShowFirstRunScreen(true);
				break;
			case GUIScreen.CreateProfileScreen:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.ProfileCreate);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.CampaignScreen:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.StagesCampaign);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.MainMenuScreen:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.Hide);
				Active(MainMenuUI, true);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.ProfileEditScreen:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.ProfileEdit);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			// Only the three hides above apply here; every other panel keeps its current state.
			case GUIScreen.RatingScreen:
				break;
			case GUIScreen.SettingsScreeen:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.Options);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.ShopScreen:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.ShopItems);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.SurvivalScreeen:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.StagesSurvival);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.StageDetailedInfo:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.Briefing);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.IngamePauseScreen:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.Hide);
				Active(MainMenuUI, false);
				Active(EscMenuUI, true);
				break;
			case GUIScreen.ShopDetailedWeaponInfo:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.ShopWeaponDetailedItem);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.ShopDetailedShiledInfo:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.ShopShiledDetailedItem);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.AircraftTargeting:
				Active(AircraftWeaponsUI, true);
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.Hide);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.SwitchWeapon:
				Active(SwitchWeaponsUI.Transform, true);
				SwitchWeaponsUI.SetView();
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.Hide);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.Avatars:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.Avatars);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.StageComplete:
				Active(UpperStaticPanel, false);
				ContentPanel.SetView(ContainerElementType.Hide);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			case GUIScreen.DailyBonusScreen:
				Active(UpperStaticPanel, true);
				ContentPanel.SetView(ContainerElementType.DailyBonus);
				Active(MainMenuUI, false);
				Active(EscMenuUI, false);
				break;
			// Panels are hidden only outside the Menu state, and any stage result screen is
			// destroyed. Because history is cleared afterwards, none is pushed at the top of the
			// method but never stays on the stack.
			case GUIScreen.none:
				if (GameStateManager.CurrentState != GameState.Menu)
				{
					Active(UpperStaticPanel, false);
					ContentPanel.SetView(ContainerElementType.Hide);
					Active(MainMenuUI, false);
					Active(EscMenuUI, false);
				}
				if (stageCompleteScript != null)
				{
					Destroy(stageCompleteScript.gameObject);
					stageCompleteScript = null;
				}
				if (stageFailedScript != null)
				{
					Destroy(stageFailedScript.gameObject);
					stageFailedScript = null;
				}
				ClearNavigationHistory();
				break;
			// An unhandled screen has already been pushed onto NavigationState by the time this
			// warning is logged.
			default:
				Debug.LogWarning("Waring: show screen \"" + screen + "\" not implemented");
				break;
		}
	}

	/// <summary>
	/// Before AlertUi exists the parameters are stored and replayed by InitAlertUi. Missing actions
	/// default to nulls and missing skipHide to false, one for each button, and actions must match
	/// btnKeys in length.
	/// </summary>
	public static void ShowAlert(string captionKey, string messageKey, string[] btnKeys, Action[] actions = null, bool[] skipHide = null)
	{
		if (AlertUi == null)
		{
			AlertBeforeInitDelayedParams = new AlertDialogInitParams(captionKey, messageKey, btnKeys, actions);
			return;
		}
		if (actions == null)
		{
			actions = new Action[btnKeys.Length];
		}
		if (skipHide == null)
		{
			skipHide = new bool[btnKeys.Length];
		}

		if (messageKey != null && btnKeys != null && btnKeys.Length > 0 && btnKeys.Length == actions.Length)
		{
			var alertDialog = AlertUi.GetComponent<AlertDialog>();
			Active(AlertUi, true);
			// Buttons map to the dialog's three slots: one key goes in the middle slot, two go in
			// the outer slots, and three or more fill all three with any extras ignored. For
			// {"Yes","No"}, Yes goes first, the middle slot is null, and No goes third.
			if (btnKeys.Length == 1)
			{
				alertDialog.InitData(captionKey, messageKey, null, btnKeys[0], null, null, actions[0], null, false, skipHide[0], false);
			}
			else if (btnKeys.Length == 2)
			{
				alertDialog.InitData(captionKey, messageKey, btnKeys[0], null, btnKeys[1], actions[0], null, actions[1], skipHide[0], false, skipHide[1]);
			}
			else if (btnKeys.Length > 2)
			{
				alertDialog.InitData(captionKey, messageKey, btnKeys[0], btnKeys[1], btnKeys[2], actions[0], actions[1], actions[2], skipHide[0], skipHide[1], skipHide[2]);
			}
		}
		else
		{
			Debug.LogError("Error: incorrect params");
		}
	}

	public static void HideAlert()
	{
		Active(AlertUi, false);
	}

	/// <summary>
	/// Unlike alerts, a news request made before NewsDialog exists is dropped rather than deferred.
	/// </summary>
	public static void ShowNews(string messageKey, PackName[] packs)
	{
		if (NewsDialog == null)
		{
			return;
		}
		var newsDialog = NewsDialog.GetComponent<NewsDialog>();
		Active(NewsDialog, true);
		newsDialog.InitData(messageKey, packs);
	}

	public static void HideNews()
	{
		Active(NewsDialog, false);
	}

	/// <summary>
	/// The info is set before the panel is activated.
	/// </summary>
	public static void ShowAchievementInfo(Achievement achievement)
	{
		var achievementInfo = AchievementInfoUI.GetComponent<AchievementInfo>();
		achievementInfo.SetInfo(achievement);
		Active(AchievementInfoUI, true);
	}

	public static void HideAchievementInfo()
	{
		Active(AchievementInfoUI, false);
	}

	public static void ClearNavigationHistory()
	{
		NavigationState.Clear();
	}

	/// <summary>
	/// True when there is a screen to return to, meaning at least two entries.
	/// </summary>
	public static bool HaveNavigationQueue()
	{
		return NavigationState.Count > 1;
	}

	/// <summary>
	/// Creates at most one loading screen at a time. DontDestroyOnLoad keeps it across scene loads,
	/// and once Unity destroys it the reference compares equal to null, so a new one can be made.
	/// </summary>
	public static void ShowLoadingScreen()
	{
		if (Instance != null && loadingScreen == null)
		{
			loadingScreen = InstantiateAttach<LoadingScreen>(Instance.Transform, Instance.LoadingScreenPrefab, Vector3.zero, Quaternion.identity, false);
			DontDestroyOnLoad(loadingScreen.gameObject);
			loadingScreen.Init();
		}
	}

	/// <summary>
	/// Does nothing until Init has created empEffect.
	/// </summary>
	public static void ShowEmpEffect(bool show)
	{
		if (empEffect != null)
		{
			if (show)
			{
				empEffect.Init();
			}
			else
			{
				empEffect.Hide();
			}
		}
	}

	/// <summary>
	/// The flag set at the end also gates the game-state handler, so hiding this screen lets state
	/// changes drive the UI again.
	/// </summary>
	public static void ShowFirstRunScreen(bool show)
	{
		if (Instance != null)
		{
			if (show)
			{
				// A screen from an earlier show call is destroyed before the new one replaces it.
				if (FirstRunScreenObject != null)
				{
					Destroy(FirstRunScreenObject);
				}
				FirstRunScreenObject = InstantiateAttach(Instance.Transform, Instance.FirstRunScreenPrefab, Vector3.zero, Quaternion.identity, true);
			}
			else
			{
				if (FirstRunScreenObject != null)
				{
					Destroy(FirstRunScreenObject);
				}
			}
			FirstRunScreenShow = show;
		}
		else
		{
			Debug.LogError("Error: can't show first run screen, instance == null");
		}
	}

	/// <summary>
	/// A new instance is created on every call and no reference is kept.
	/// </summary>
	public static void ShowWarningEnagage()
	{
		if (Instance != null)
		{
			InstantiateAttach(Instance.Transform, Instance.WarningEnagagePrefab, Vector3.zero, Quaternion.identity, true);
		}
		else
		{
			Debug.LogError("Error: can't ShowWarningEnagage, instance == null");
		}
	}

	/// <summary>
	/// The aim is shown only while zoomed, not switching weapons, and while the selected turret
	/// holds an IWS2000; in every other case it is hidden.
	/// </summary>
	public static void ShowRiffleAim()
	{
		if (InputManager.CurrentZoomState != ZoomState.None && !Turret.IsSwitchingWeaponNow && TurretHelper.SelectedTurret != null
			 && TurretHelper.SelectedTurret.CurrentWeapon != null && TurretHelper.SelectedTurret.CurrentWeapon.WeaponType == PlayersWeapons.IWS2000)
		{
			ShowRiffleAim(true);
		}
		else
		{
			ShowRiffleAim(false);
		}
	}

	/// <summary>
	/// Created on first use. The weapon view receives the opposite flag, so it is turned off while
	/// the scope is shown.
	/// </summary>
	public static void ShowRiffleAim( bool show )
	{
		if ( Instance != null )
		{
			if ( SniperAim == null )
				SniperAim = InstantiateAttach<SniperRiffleAim>( Instance.Transform, Instance.SniperRiffleAim, Vector3.zero, Quaternion.identity, true );

			SniperAim.Show( show );
			TurretCamera.ViewWeapon( !show );
		}
		else
		{
			Debug.LogError( "Error: can't ShowRiffleAim, instance == null" );
		}
	}

	/// <summary>
	/// With two buttons, download and exit go to the dialog's outer slots.
	/// </summary>
	public static void ShowNotValidApkRun()
	{
		ShowAlert("CritError", "not_valid_apk", new string[] { "download", "exit" }, new Action[] { GameContent.DownloadNExit, GameContent.ExitGame });
		Analytics.LogScreen("Not valid APK run");
	}

	/// <summary>
	/// Forwards the values unchanged to empEffect.Show; nothing happens before empEffect exists.
	/// </summary>
	public static void FadeIn(float duration, Color color, float startAlpha, int alphaSign, bool inOut)
	{
		if (empEffect != null)
		{
			empEffect.Show(duration, color, startAlpha, alphaSign, inOut);
		}
	}

	/// <summary>
	/// Toggles the camera's whole GameObject, whereas LifeBarCameraEnabled toggles only the Camera
	/// component and follows the rendering mode rule.
	/// </summary>
	public static void SetActiveLifeBars(bool isActive)
	{
		if (Instance != null && Instance.LifeBarCamera != null)
		{
			Active(Instance.LifeBarCamera.gameObject, isActive);
		}
	}

	/// <summary>
	/// Created once, then reused for each completed cooldown with the sprite name for that support
	/// type.
	/// </summary>
	public static void ShowAircraftWeaponCooldownComplete(AircraftSupportWeaponType type)
	{
		if (Instance != null)
		{
			if (CoolDownCompleteObject == null)
			{
				CoolDownCompleteObject = InstantiateAttach<CooldownComplete>(Instance.Transform, Instance.CoolDownCompletePrefab, Vector3.zero, Quaternion.identity, true);
			}
			CoolDownCompleteObject.Show(AircraftSupportHelper.GetIngameSupportSpriteName(type));
		}
		else
		{
			Debug.LogError("Error: cannot ShowAircraftWeaponCooldownComplete() cause GuiManager Instance == null ");
		}
	}

	/// <summary>
	/// Always keeps at least one entry. After the pop, the new top equals CurrentScreen, so
	/// ShowGUIScreen re-shows it without pushing again. For example, [Main, Shop,
	/// ShopDetailedWeaponInfo] becomes [Main, Shop] and shows Shop.
	/// </summary>
	public static void HistoryBack()
	{
		if (NavigationState.Count > 1)
		{
			NavigationState.RemoveAt(NavigationState.Count - 1);
			ShowGUIScreen(CurrentScreen);
		}
	}

	/// <summary>
	/// UiCamera has to be resolved before the achievement, alert and news panels, because their z
	/// positions use UiCamera.near.
	/// </summary>
	void Init()
	{
		if (GuiManager.Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		GuiManager.Instance = this;
		// Because the pool is static, it is reset so labels belonging to an earlier instance are
		// not reused.
		CacheLabels = new List<KillInfoLabels>();

		if (UiCamera == null)
		{
			UiCamera = NGUITools.FindInParents<Camera>(gameObject);
		}
		if (UiCamera == null)
		{
			Debug.LogError("Error: can't get ui camera");
		}

		if (ContentPanelScript == null)
		{
			// A panel already placed under this object in the scene is reused instead of being
			// duplicated, and each panel starts inactive.
			var panel = Transform.FindChild(ContentPanelPrefab.name); 
			if (panel == null)
			{
				ContentPanelScript = InstantiateAttach<ContentPanel>(Transform, ContentPanelPrefab, Vector3.zero, Quaternion.identity, false);
			}
			else
			{
				ContentPanelScript = panel.GetComponent<ContentPanel>();
			}
			Active(ContentPanelScript.Transform, false);
		}

		if (UpperStaticPanel == null)
		{
			var panel = Transform.FindChild(UpperStaticPanelPrefab.name); 
			if (panel == null)
			{
				UpperStaticPanel = InstantiateAttach(Transform, UpperStaticPanelPrefab, Vector3.zero, Quaternion.identity, false);
			}
			else
			{
				UpperStaticPanel = panel.gameObject;
			}
			Active(UpperStaticPanel, false);
		}

		if (MainMenuUI == null && MainMenuUIPrefab != null)
		{
			var panel = Transform.FindChild(MainMenuUIPrefab.name); 
			if (panel == null)
			{
				MainMenuUI = InstantiateAttach(Transform, MainMenuUIPrefab, Vector3.zero, Quaternion.identity, false);
			}
			else
			{
				MainMenuUI = panel.gameObject;
			}
			Active(MainMenuUI, false);
		}

		if (EscMenuUI == null)
		{
			var panel = Transform.FindChild(EscMenuPrefab.name); 
			if (panel == null)
			{
				EscMenuUI = InstantiateAttach(Transform, EscMenuPrefab, Vector3.zero, Quaternion.identity, false);
			}
			else
			{
				EscMenuUI = panel.gameObject;
			}
			Active(EscMenuUI, false);
		}

		if (IngameUi == null)
		{
			var panel = Transform.FindChild(IngameUIprefab.name); 
			if (panel == null)
			{
				IngameUi = InstantiateAttach(Transform, IngameUIprefab, Vector3.zero, Quaternion.identity, false);
			}
			else
			{
				IngameUi = panel.gameObject;
			}
			Active(IngameUi, false);
		}

		if (AircraftWeaponsUI == null)
		{
			var panel = Transform.FindChild(AircraftWeaponsUIprefab.name); 
			if (panel == null)
			{
				AircraftWeaponsUI = InstantiateAttach(Transform, AircraftWeaponsUIprefab, Vector3.zero, Quaternion.identity, false);
			}
			else
			{
				AircraftWeaponsUI = panel.gameObject;
			}
			Active(AircraftWeaponsUI, false);
		}

		if (SwitchWeaponsUI == null)
		{
			var panel = Transform.FindChild(SwitchWeaponsUIprefab.name); 
			if (panel == null)
			{
				SwitchWeaponsUI = InstantiateAttach<WeaponsSwitchContainer>(Transform, SwitchWeaponsUIprefab, Vector3.zero, Quaternion.identity, false);
			}
			else
			{
				SwitchWeaponsUI = panel.gameObject.GetComponent<WeaponsSwitchContainer>();
			}
			Active(SwitchWeaponsUI.Transform, false);
		}

		InitAlertUi();
		InitNewsUi();

		if (AchievementUI == null)
		{
			var panel = Transform.FindChild(AchievementPrefab.name); 
			if (panel == null)
			{
				// Achievements, alerts and news sit at UiCamera.near plus 0.5, 0.8 and 1
				// respectively.
				AchievementUI = InstantiateAttach(Transform, AchievementPrefab, new Vector3(0, 0, UiCamera.near + 0.5f), Quaternion.identity, false);
			}
			else
			{
				AchievementUI = panel.gameObject;
			}
			Active(AchievementUI, false);
		}

		if (AchievementInfoUI == null)
		{
			var panel = Transform.FindChild(AchievementInfoPrefab.name); 
			if (panel == null)
			{
				AchievementInfoUI = InstantiateAttach(Transform, AchievementInfoPrefab, Vector3.zero, Quaternion.identity, true);
			}
			else
			{
				AchievementInfoUI = panel.gameObject;
			}
			Active(AchievementInfoUI, false);
		}

		if (empEffect == null)
		{
			var panel = Transform.FindChild(EmpEffectPrefab.name); 
			if (panel == null)
			{
				// The EMP effect is created under this object's parent, while the lookup above
				// searches only this object's children.
				empEffect = InstantiateAttach<EmpEffect>(Transform.parent, EmpEffectPrefab, Vector3.zero, Quaternion.identity, true);
			}
			else
			{
				empEffect = panel.gameObject.GetComponent<EmpEffect>();
			}
			Active(empEffect.Transform, false);
		}

		// Unsubscribing first keeps a repeated Init from adding the handler twice.
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
		GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;

		InputManager.InitJoystick();
		GameContent.RegisterManager(this);

		// Replays, in order, the screens requested before Instance existed.
		foreach (var item in DelayInitializedScreens)
		{
			ShowGUIScreen(item);
		}

		DontDestroyOnLoad(Instance.gameObject);

		if (GameStateManager.CurrentState == GameState.Menu)
		{
			ShowMainMenuBackground();
		}
	}

	/// <summary>
	/// After the panel exists, any alert deferred by ShowAlert is shown once and its parameters are
	/// cleared; skipHide takes its defaults.
	/// </summary>
	private void InitAlertUi()
	{
		if (AlertUi == null)
		{
			var panel = Transform.FindChild(AlertUiPrefab.name); 
			if (panel == null)
			{
				AlertUi = InstantiateAttach(Transform, AlertUiPrefab, new Vector3(0, 0, UiCamera.near + 0.8f), Quaternion.identity, false);
			}
			else
			{
				AlertUi = panel.gameObject;
			}
			Active(AlertUi, false);
		}

		if (AlertBeforeInitDelayedParams != null)
		{
			ShowAlert(AlertBeforeInitDelayedParams.captionKey, AlertBeforeInitDelayedParams.messageKey, AlertBeforeInitDelayedParams.btnKeys, AlertBeforeInitDelayedParams.actions);
			AlertBeforeInitDelayedParams = null;
		}
	}

	private void InitNewsUi()
	{
		if (NewsDialog == null)
		{
			var panel = Transform.FindChild(NewsDialogPrefab.name); 
			if (panel == null)
			{
				NewsDialog = InstantiateAttach(Transform, NewsDialogPrefab, new Vector3(0, 0, UiCamera.near + 1f), Quaternion.identity, false);
			}
			else
			{
				NewsDialog = panel.gameObject;
			}
			Active(NewsDialog, false);
		}
	}

	void Awake()
	{
		Init();
	}

	/// <summary>
	/// Cooldowns are updated every frame. In Pause, Menu or StageComplete, back pops one screen
	/// when there is history and no alert is showing. In Menu with no history, back asks whether to
	/// exit; in Menu with history and an alert up, it does nothing.
	/// </summary>
	void Update()
	{
		CooldownControl.UpdateCoolDowns();

		if ((GameStateManager.CurrentState == GameState.OnPause || GameStateManager.CurrentState == GameState.Menu || GameStateManager.CurrentState == GameState.StageComplete)
			 && InputManager.IsBackPressed && NavigationState.Count > 1 && !AlertUi.activeSelf)
		{
			NavigationState.RemoveAt(NavigationState.Count - 1);
			ShowGUIScreen(CurrentScreen);
		}
		else if (GameStateManager.CurrentState == GameState.Menu && InputManager.IsBackPressed && !HaveNavigationQueue())
		{
			ShowAlert("AUSExit", "Are_you_sure", new string[] { "Yes", "No" }, new Action[] { GameContent.ExitGame, null });
		}
	}

	/// <summary>
	/// While the first-run screen is up, all state changes are ignored. Otherwise the in-game panel
	/// is always hidden first, and only InGame turns it back on.
	/// </summary>
	private static void GameStateManager_OnGameStateChanged()
	{

		if (FirstRunScreenShow)
		{
			return;
		}

		Active(IngameUi, false);
		if (GameStateManager.CurrentState == GameState.AircraftTargetingMode)
		{
			ShowGUIScreen(GUIScreen.AircraftTargeting);
			ShowNearDeathEffect(false);
			ShowEmpEffect(false);
			ShowRiffleAim(false);
		}
		else if (GameStateManager.CurrentState == GameState.Menu)
		{

			ClearNavigationHistory();
			ShowGUIScreen(GUIScreen.MainMenuScreen);
			ShowMainMenuBackground();
			ClearHighRankUnitUI();
			ShowNearDeathEffect(false);
			ShowRiffleAim(false);
		}
		else if (GameStateManager.CurrentState == GameState.OnPause)
		{
			ShowGUIScreen(GUIScreen.IngamePauseScreen);
			ShowNearDeathEffect(false);
			ShowRiffleAim(false);
		}
		else if (GameStateManager.CurrentState == GameState.InGame)
		{
			// Clearing history before showing none means none is pushed and then cleared again,
			// leaving the stack empty during play.
			ClearNavigationHistory();
			ShowGUIScreen(GUIScreen.none);
			Active(IngameUi, true);
			ShowRiffleAim();
		}
		else if (GameStateManager.CurrentState == GameState.LoadingLevelInProgress)
		{
			ClearNavigationHistory();
			ShowNearDeathEffect(false);
			ShowRiffleAim(false);
		}
		else if (GameStateManager.CurrentState == GameState.SwitchingWeapons)
		{
			ShowGUIScreen(GUIScreen.SwitchWeapon);
		}
		else if (GameStateManager.CurrentState == GameState.LevelStartingLoad || GameStateManager.CurrentState == GameState.StageLoading)
		{

			ShowGUIScreen(GUIScreen.none);
			ShowLoadingScreen();
			ClearHighRankUnitUI();
			ShowNearDeathEffect(false);
			ShowRiffleAim(false);
		}
		else if (GameStateManager.CurrentState == GameState.WaitingUserForStartLevel)
		{
			// Enabling is requested only when not in GUI rendering mode, which the setter would
			// ignore anyway.
			if (LifebarSettings.CurrentLifeBarsRendering != LifeBarRenderingType.GUI)
			{
				LifeBarCameraEnabled = true;
			}
		}
		else if (GameStateManager.CurrentState == GameState.StageComplete)
		{

			HideAchievementInfo();
			HideAircraftWeaponCooldownComplete();
		}
	}

	/// <summary>
	/// Creates a new background on each call, from Init and on entering Menu, and keeps it across
	/// scene loads.
	/// </summary>
	private static void ShowMainMenuBackground()
	{
		if (Instance != null && Instance.UseBGImage)
		{
			var mainMenuBackground = InstantiateAttach<MainMenuBackground>(Instance.Transform, Instance.MainMenuBackgroundPrefab, Vector3.zero, Quaternion.identity, false);
			DontDestroyOnLoad(mainMenuBackground.gameObject);
			mainMenuBackground.Init();
		}
	}

	/// <summary>
	/// Marks whose objects Unity has already destroyed compare equal to null and are skipped before
	/// the set is emptied.
	/// </summary>
	private static void ClearHighRankUnitUI()
	{
		foreach (var item in HighRankUnitsMarks)
		{
			if (item != null)
			{
				Destroy(item.gameObject);
			}
		}
		HighRankUnitsMarks.Clear();
	}

	private static void HideAircraftWeaponCooldownComplete()
	{
		if (Instance != null && CoolDownCompleteObject != null)
		{
			CoolDownCompleteObject.Hide();
		}
	}
}
