/*
 * Walks the menu screens the way a player would, through TestGame.Ui command lines (click, type,
 * slider, check, select). It checks both what the screens show and what Profile.Current and the
 * static settings hold afterwards. Screens are read back by finding the live components of a type,
 * or a GameObject by name, including the clone of the alert dialog. Persistence is checked with
 * TestGame.Start(true), after which the same values must come back from the saved profile. Money
 * amounts rest on the starting 1000 the profile gets; ProfileTests expects 1000 + 100 after one
 * paid kill.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Every live component of T in the order FindObjectsOfType returns them. Tests that compare
    /// sequences rely on that order matching the rows on screen.
    /// </summary>
    private static T[] Shown<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>();
    }

    /// <summary>
    /// Text of the open alert dialog's message. Find gives null when no alert is open, so this is
    /// only called right after an action that shows one.
    /// </summary>
    private static string Alert()
    {
        return GameObject.Find("AlertUi(Clone)").GetComponent<AlertDialog>().message.GetComponent<UILabel>().text;
    }

    [Fact]
    public void ANewProfileBecomesCurrentAndItsRowSelectsAnother()
    {
        TestGame.Start();
        TestGame.Ui("click Profiles");
        // Typing Alice and pressing Create both adds the profile and makes it current.
        TestGame.Ui("type NameInput Alice");
        TestGame.Ui("click Create");
        Assert.Equal("Alice", Profile.Current.ProfileName);
        var rows = Shown<ProfileContainer>();
        Assert.Equal(new[] { "Player", "Alice" }, rows.Select(r => r.ProfileNameLabel.text));
        // Only the row of a profile that is not current shows its Select button.
        Assert.Equal(new[] { true, false }, rows.Select(r => r.ButtonSelect.gameObject.activeSelf));

        // The one visible Select, on Player's row, switches back to Player and flips which row
        // shows the button.
        TestGame.Ui("click Select");
        Assert.Equal("Player", Profile.Current.ProfileName);
        Assert.Equal(new[] { false, true }, rows.Select(r => r.ButtonSelect.gameObject.activeSelf));

        // After restarting, both profiles come back in the same order and Player is still current.
        TestGame.Start(true);
        Assert.Equal(new[] { "Player", "Alice" }, ProfileManager.Profiles.Select(p => p.ProfileName));
        Assert.Equal("Player", Profile.Current.ProfileName);
    }

    [Fact]
    public void TheAvatarPickedFromTheProfileScreenIsSaved()
    {
        TestGame.Start();
        TestGame.Ui("click Profile");
        // Opens the avatar picker from the edit screen's Avatar button.
        TestGame.Ui("click ProfileEdit(Clone)/Avatar");
        Assert.Equal(GUIScreen.Avatars, GuiManager.CurrentScreen);
        var avatars = Shown<AvatarContainer>();
        // One container is shown for every avatar there is.
        Assert.Equal(AvatarHelper.AvatarsCount, avatars.Length);

        // OnClick is sent straight to the avatar_3 container; a frame lets the screen switch back.
        avatars.Single(a => a.GetAvatar() == "avatar_3").SendMessage("OnClick");
        EngineHost.RunFrames(1);
        // avatar_3 is stored as Avatar 3, and the edit screen's own container now shows it.
        Assert.Equal(3, Profile.Current.Avatar);
        Assert.Equal(GUIScreen.ProfileEditScreen, GuiManager.CurrentScreen);
        Assert.Equal("avatar_3", Shown<ProfileEditContainer>().Single().avatarContainer.GetAvatar());

        TestGame.Start(true);
        Assert.Equal(3, Profile.Current.Avatar);
    }

    [Fact]
    public void TheProfileViewsKeepTheAvatarsDepthAndCreateShowsOnlyTheNewProfile()
    {
        TestGame.Start();
        TestGame.Ui("click Profile");
        // Both the container and the face inside it must keep a scale of one in the edit view.
        Transform avatar = Shown<ProfileEditContainer>().Single().avatarContainer.Transform;
        Assert.Equal(Vector3.one, avatar.localScale);
        Assert.Equal(Vector3.one, avatar.Find("Face").lossyScale);

        TestGame.Ui("click Back");
        TestGame.Ui("click Achievements");
        // Going from Achievements straight to the create screen by code, not by Back, must still
        // clear the achievement grid and show only the new-profile element.
        GuiManager.ShowGUIScreen(GUIScreen.CreateProfileScreen);
        EngineHost.RunFrames(1);
        Assert.Empty(Shown<AchivementButton>());
        Assert.Single(Shown<NewProfileContainerElement>());
    }

    [Fact]
    public void EachSettingsControlChangesItsSettingAndTheProfileKeepsIt()
    {
        TestGame.Start();
        // Sensitivity starts from a known 0.2, so the -0.2 expected on Y below is fixed.
        InputManager.Sensetivity = new Vector2(0.2f, 0.2f);
        // The finally block restores every static setting the steps change, whether or not an
        // assertion fails, because these statics outlive this test. Difficulty is reset through
        // its slider.
        try
        {
            ChangeEachSetting();
        }
        finally
        {
            InputManager.Sensetivity = new Vector2(0.2f, 0.2f);
            InputManager.IsAccelerometrInput = false;
            LifebarSettings.CurrentLifeBarsRendering = LifeBarRenderingType.All;
            LodSettings.CurrentModelQuality = ModelQuality.High;
            AudioManager.MusicVolume = AudioManager.EffectVolume = 1f;
            TestGame.Ui("click Options");
            TestGame.Ui("click Game");
            TestGame.Ui("slider Difficulty 0.5");
        }
    }

    private static void ChangeEachSetting()
    {
        TestGame.Ui("click Options");
        TestGame.Ui("slider SensitivityX 0.5");
        // The slider sets X to 0.5, while checking SensitivityY flips Y's sign, so 0.2 becomes
        // -0.2.
        TestGame.Ui("check SensitivityY on");
        TestGame.Ui("check Accelerometer on");
        Assert.Equal(new Vector2(0.5f, -0.2f), InputManager.Sensetivity);
        Assert.True(InputManager.IsAccelerometrInput);
        TestGame.Ui("click Game");
        // Difficulty at 0 is labelled Easy.
        TestGame.Ui("slider Difficulty 0");
        Assert.Equal("Easy", GameObject.Find("Mode").GetComponent<UILabel>().text);
        TestGame.Ui("slider Music 0.25");
        TestGame.Ui("slider Sounds 0.5");
        Assert.Equal(new[] { 0.25f, 0.5f }, new[] { AudioManager.MusicVolume, AudioManager.EffectVolume });
        TestGame.Ui("click Graphics");
        TestGame.Ui("check Grass off");
        // LifeBars at 0.5 selects Hitted, and Models at 0 selects Low.
        TestGame.Ui("slider LifeBars 0.5");
        TestGame.Ui("slider Models 0");
        Assert.False(Profile.Current.GraphicsSettings.GrassRendering);
        Assert.Equal(LifeBarRenderingType.Hitted, LifebarSettings.CurrentLifeBarsRendering);
        Assert.Equal(ModelQuality.Low, LodSettings.CurrentModelQuality);
        TestGame.Ui("click Language");
        // Choosing German relabels the open options screen at once.
        TestGame.Ui("select LanguagePanel(Clone) German");
        Assert.Equal(Language.German, Profile.Current.Language);
        Assert.Equal("Optionen", GameObject.Find("Header").GetComponent<UILabel>().text);

        // The statics are put back to their defaults before restarting, so the values checked
        // afterwards can only have come from the saved profile.
        LifebarSettings.CurrentLifeBarsRendering = LifeBarRenderingType.All;
        LodSettings.CurrentModelQuality = ModelQuality.High;
        TestGame.Start(true);
        Assert.Equal(Language.German, Profile.Current.Language);
        Assert.False(Profile.Current.GraphicsSettings.GrassRendering);
        Assert.Equal(LifeBarRenderingType.Hitted, LifebarSettings.CurrentLifeBarsRendering);
        Assert.Equal(ModelQuality.Low, LodSettings.CurrentModelQuality);
    }

    [Fact]
    public void AWeaponIsBoughtUpgradedAndSoldOnlyWithTheMoney()
    {
        TestGame.Start();
        TestGame.Ui("click Store");
        TestGame.Ui("click Weapons");
        TestGame.Ui("click M2");
        Assert.Equal(GUIScreen.ShopDetailedWeaponInfo, GuiManager.CurrentScreen);
        // With only the starting 1000, the purchase is refused with an alert.
        TestGame.Ui("click Upgrade");
        Assert.False(Profile.Current.HasWeapon(PlayersWeapons.M2, false));
        Assert.Equal("Not enough money", Alert());

        // 1000 + 9000 = 10000. The first Upgrade buys M2 for 6000 and the second raises it to
        // level 1 for 2000, leaving 2000.
        Profile.Current.AddMoney(9000);
        TestGame.Ui("click Upgrade");
        TestGame.Ui("click Upgrade");
        Assert.Equal(1, Profile.Current.WeaponUpgradeLevel(PlayersWeapons.M2, false));
        Assert.Equal(10000 - 6000 - 2000, Profile.Current.Money);
        // A third Upgrade with 2000 left changes nothing.
        TestGame.Ui("click Upgrade");
        Assert.Equal(1, Profile.Current.WeaponUpgradeLevel(PlayersWeapons.M2, false));

        // Selling refunds half of what was paid for the weapon and its upgrade: 2000 + 8000 / 2 =
        // 6000.
        TestGame.Ui("click Sell");
        Assert.False(Profile.Current.HasWeapon(PlayersWeapons.M2, false));
        Assert.Equal(2000 + (6000 + 2000) / 2, Profile.Current.Money);
        TestGame.Ui("click AlertUi(Clone)/Center");
        TestGame.Ui("click Back");
        Assert.Equal(GUIScreen.ShopScreen, GuiManager.CurrentScreen);
        // Back on the shop grid, M2 shows its buying price of 6000 again now that it is not owned.
        Assert.Equal("6000", GameObject.Find("M2").GetComponent<TabGridElement>().CostLabel.text);
    }

    [Fact]
    public void AShieldIsBoughtAndInstalledOnlyWithTheMoney()
    {
        TestGame.Start();
        TestGame.Ui("click Store");
        TestGame.Ui("click Armor");
        TestGame.Ui("click Energy");
        // This first Upgrade has only 1000 to spend and buys nothing; no shield element is
        // serialized.
        TestGame.Ui("click Upgrade");
        Assert.DoesNotContain("<shield", Profile.Current.Serialize());

        // The 1000 already held plus 4000 is spent to exactly 0. The purchase installs the Energy
        // shield at level 0 and writes smh 500.
        Profile.Current.AddMoney(4000);
        TestGame.Ui("click Upgrade");
        Assert.Equal(0, Profile.Current.GetShieldLvl(ShieldType.Energy));
        Assert.Contains("<shield smh=\"500\"", Profile.Current.Serialize());
        Assert.Equal(0, Profile.Current.Money);
    }

    [Fact]
    public void ASupportStrikeAndAModifierPackAreBoughtOnlyWithTheMoney()
    {
        TestGame.Start();
        TestGame.Ui("click Store");
        TestGame.Ui("click Support");
        // TurretSupport is clicked first but not bought. Mine takes all 1000 and records n=5.
        TestGame.Ui("click TurretSupport");
        TestGame.Ui("click Mine");
        Assert.Equal(0, Profile.Current.Money);
        Assert.Contains("<support t=\"Mine\" n=\"5\"/>", Profile.Current.Serialize());
        Assert.DoesNotContain("TurretSupport", Profile.Current.Serialize());

        TestGame.Ui("click Modifiers");
        // With 0 money the modifier pack is refused. With 1000 it adds 500 RayPlusOne and costs
        // 800, leaving 200.
        TestGame.Ui("click RayPlusOne");
        Assert.Equal(0, Profile.Current.GetModifiersCount(ProjectileType.Ray, ModifierEffect.RayPlusOne));
        Profile.Current.AddMoney(1000);
        TestGame.Ui("click RayPlusOne");
        Assert.Equal(500, Profile.Current.GetModifiersCount(ProjectileType.Ray, ModifierEffect.RayPlusOne));
        Assert.Equal(200, Profile.Current.Money);
        // An alert whose left button reads Not enough money is still found open.
        Assert.Equal("Not enough money", GameObject.Find("AlertUi(Clone)").GetComponent<AlertDialog>().buttonLeft.GetComponentInChildren<UILabel>().text);

        // A strike that is not used up is bought once, then shows as bought; not before the money.
        TestGame.Ui("click Support");
        TestGame.Ui("click Artillery");
        // Before the money is added, the label shows a price and not the localized Buyed.
        Assert.NotEqual(Localization.instance.Get("Buyed"), GameObject.Find("Artillery").GetComponent<TabGridElement>().CostLabel.text);
        int cost = PriceManager.GetSupportCost(AircraftSupportWeaponType.Artillery);
        // Money for two strikes is added, but the second click buys nothing: 200 + 2·cost − cost =
        // 200 + cost.
        Profile.Current.AddMoney(2 * cost);
        TestGame.Ui("click Artillery");
        TestGame.Ui("click Artillery");
        Assert.Equal(200 + cost, Profile.Current.Money);
        // Leaving the tab and coming back rebuilds the grid, which then marks Artillery as bought.
        TestGame.Ui("click Modifiers");
        TestGame.Ui("click Support");
        Assert.Equal(Localization.instance.Get("Buyed"), GameObject.Find("Artillery").GetComponent<TabGridElement>().CostLabel.text);
    }

    [Fact]
    public void TheCampaignListShowsOpenedAndLockedStagesAndTheBriefingStartsOne()
    {
        TestGame.Start();
        TestGame.Ui("click Campaign");
        var stages = Shown<StageSmallContainer>();
        // Of the three stage containers, only the second, labelled 2, is drawn gray, which marks
        // it locked.
        Assert.Equal(new[] { "1", "2", "1" }, stages.Select(s => s.StageIndexText.text));
        Assert.Equal(new[] { false, true, false }, stages.Select(s => s.StageIndexText.color == Color.gray));

        // Clicking the locked stage leaves the campaign screen in place; the open first stage
        // opens its briefing, headed Outpost.
        stages[1].SendMessage("OnClick");
        EngineHost.RunFrames(1);
        Assert.Equal(GUIScreen.CampaignScreen, GuiManager.CurrentScreen);
        stages[0].SendMessage("OnClick");
        EngineHost.RunFrames(1);
        Assert.Equal(GUIScreen.StageDetailedInfo, GuiManager.CurrentScreen);
        Assert.Equal("Outpost", GameObject.Find("Header").GetComponent<UILabel>().text);

        // Play loads scene 1 within three frames and makes that stage the current one.
        TestGame.Ui("click Play");
        EngineHost.RunFrames(3);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("MissionInfo_l0_c0_name", MissionManager.CurrentStageInfo.stageName);
    }

    [Fact]
    public void TheAchievementsScreenMarksTheEarnedOnesAndShowsTheirInfo()
    {
        TestGame.Start();
        // Beginner is granted directly on the profile. The grid colours only its icon with
        // DoneColor, and each button is named by its localization key.
        Profile.Current.AddAchievement(AchievementName.Beginner, 0);
        TestGame.Ui("click Achievements");
        var marked = Shown<AchivementButton>().Where(b => b.Icon.color == AchivementButton.DoneColor);
        Assert.Equal(new[] { "achievement_beginner_name" }, marked.Select(b => b.name));

        // Clicking the button by that name opens the info popup, and its Close removes the popup
        // again.
        TestGame.Ui("click achievement_beginner_name");
        Assert.Equal("Beginner", GameObject.Find("AchievementInfo(Clone)").GetComponent<AchievementInfo>().labelName.GetComponent<UILabel>().text);
        TestGame.Ui("click AchievementInfo(Clone)/Close");
        Assert.Null(GameObject.Find("AchievementInfo(Clone)"));
    }

    [Fact]
    public void AnEmptyNameMakesNoProfileAndTheLastWeaponIsNotSold()
    {
        TestGame.Start();
        TestGame.Ui("click Profiles");
        // Create with nothing typed adds no profile.
        TestGame.Ui("click Create");
        Assert.Single(ProfileManager.Profiles);
        TestGame.Ui("click Back");
        TestGame.Ui("click Store");
        TestGame.Ui("click Weapons");
        TestGame.Ui("click RPK");
        // RPK is the starter's only weapon, so selling it is refused with an alert and the weapon
        // stays.
        TestGame.Ui("click Sell");
        Assert.True(Profile.Current.HasWeapon(PlayersWeapons.RPK, false));
        Assert.Equal("You cannot sell your last weapon", Alert());
    }

    [Fact]
    public void TheGridTurnsPagesByDragAndAViewReopensOnItsLastPage()
    {
        TestGame.Start();
        TestGame.Ui("click Achievements");
        // The first page shows 15 buttons. A leftward drag of 150 turns to the next page, which
        // has 8, with Welcome third.
        Assert.Equal(15, Shown<AchivementButton>().Length);
        GameObject.Find("Grid").SendMessage("OnDrag", new Vector2(-150, 0));
        Assert.Equal(AchievementHelper.GetAchievement(AchievementName.Welcome).Name, Shown<AchivementButton>()[2].name);
        Assert.Equal(8, Shown<AchivementButton>().Length);

        // Leaving and coming back reopens the grid on that second page.
        TestGame.Ui("click Back");
        TestGame.Ui("click Achievements");
        Assert.Equal(8, Shown<AchivementButton>().Length);
    }

    [Fact]
    public void TheStoreReopensOnTheTabLastShown()
    {
        TestGame.Start();
        TestGame.Ui("click Store");
        // After Armor was shown, reopening the store shows only the Armor grid's Energy item.
        TestGame.Ui("click Armor");
        TestGame.Ui("click Back");
        TestGame.Ui("click Store");
        Assert.Equal(new[] { "Energy" }, Shown<TabGridElement>().Select(e => e.name));
    }
}
