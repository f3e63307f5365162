// The start: the menu UI prefabs the editor held (MenuUi): GuiManager's menu panels and the content
// panel's element prefabs, with the game's own components, named children and button wiring; blank art.
using System.Collections.Generic;
using UnityEngine;
using static Parts;

/// <summary>
/// Builds the menu prefabs from code. Each Prefab call pairs a resource path with a builder that
/// returns the root GameObject. Labels made with a key, even an empty one, are read back for their
/// UILocalize. Labels made with null are kept as plain labels. A button either gets a behaviour
/// component on its own object, with null in its two middle arguments, or is passed its root and a
/// name in those arguments instead.
/// </summary>
public static class MenuUi
{
    /// <summary>
    /// Registers the top-level menu prefabs first and the element prefabs last. Several builders
    /// here read element prefabs back through EngineHost.Prefab, using the paths that
    /// RegisterElements registers.
    /// </summary>
    public static void Register()
    {
        // ContentPanel is a named method rather than a lambda; it ties the content panel to the
        // element prefabs under UI/Menu.
        Prefab("UI/ContentPanelPrefab", ContentPanel);
        // The upper bar holds a ScoreLabel, whose plain label is the Money child, and a Back
        // button that acts through ButtonBack.
        Prefab("UI/UpperStaticPanelPrefab", () =>
        {
            var panel = Node("UpperStaticPanel", null);
            Add<ScoreLabel>(panel).label = Label("Money", panel, null);
            Button("Back", panel, null, null, "Back").gameObject.AddComponent<ButtonBack>();
            return panel;
        });
        Prefab("UI/MainMenuUIPrefab", () =>
        {
            var menu = Node("MainMenuUI", null);
            // The three arrays are parallel: index i gives a button's child name, its label key
            // and the screen its ButtonScreen shows. For i = 4 that is the child Achievements, the
            // key AchievementsScreen and GUIScreen.AchievementsScreen. For i = 2 it is Store,
            // Store and ShopScreen.
            var screens = new[]
            {
                GUIScreen.CampaignScreen, GUIScreen.SurvivalScreeen, GUIScreen.ShopScreen, GUIScreen.SettingsScreeen,
                GUIScreen.AchievementsScreen, GUIScreen.AllProfilesScreeen, GUIScreen.ProfileEditScreen,
            };
            var names = new[] { "Campaign", "Survival", "Store", "Options", "Achievements", "Profiles", "Profile" };
            var keys = new[] { "Campaign", "Survival", "Store", "Options", "AchievementsScreen", "Profiles", "Profile" };
            // Seven buttons are made, one per index. The loop bound comes from names, so keys and
            // screens need at least as many entries.
            for (int i = 0; i < names.Length; i++)
            {
                Button(names[i], menu, null, null, keys[i]).gameObject.AddComponent<ButtonScreen>().ScreenToShow = screens[i];
            }
            return menu;
        });
        Prefab("UI/AlertUiPrefab", () =>
        {
            var alert = Node("AlertUi", null);
            // AlertDialog holds a reference to every part: the caption and message as UILocalize,
            // the draggable panel, and three UILocalizeButton components.
            var dialog = Add<AlertDialog>(alert);
            dialog.label = Label("Caption", alert, "").GetComponent<UILocalize>();
            dialog.panel = Add<DraggablePanel>(Node("Panel", alert));
            dialog.message = Label("Message", dialog.panel.gameObject, "").GetComponent<UILocalize>();
            // The message is a child of the Panel node and is also set as that panel's Content
            // transform.
            dialog.panel.Content = dialog.message.transform;
            // The three buttons start with an empty key and carry UILocalizeButton, unlike the
            // screen buttons above, which each carry their own behaviour.
            dialog.buttonLeft = Button("Left", alert, null, null, "").gameObject.AddComponent<UILocalizeButton>();
            dialog.buttonCenter = Button("Center", alert, null, null, "").gameObject.AddComponent<UILocalizeButton>();
            dialog.buttonRigdth = Button("Right", alert, null, null, "").gameObject.AddComponent<UILocalizeButton>();
            return alert;
        });
        Prefab("UI/NewsDialogPrefab", () =>
        {
            var news = Node("NewsDialog", null);
            var dialog = Add<NewsDialog>(news);
            dialog.panel = Add<DraggablePanel>(Node("Panel", news));
            dialog.message = Label("Message", dialog.panel.gameObject, "").GetComponent<UILocalize>();
            dialog.panel.Content = dialog.message.transform;
            // The news buttons are full shop items, with background, icon, name, cost, buy and
            // upgrade parts. They are built by the same ShopItem helper that the UI/Menu/ShopItem
            // prefab uses.
            dialog.buttonLeft = ShopItem("Left", news);
            dialog.buttonCenter = ShopItem("Center", news);
            dialog.buttonRigdth = ShopItem("Right", news);
            Button("Close", news, null, null, "Close").gameObject.AddComponent<NewsCloseBtn>();
            return news;
        });
        Prefab("UI/AchievementPrefab", () =>
        {
            // The unlock popup has no component of its own. Only its fixed title carries a real
            // key; Name and Icon start blank.
            var popup = Node("AchievementUnlocked", null);
            Label("Name", popup, "");
            Sprite<UISprite>("Icon", popup, "");
            Label("Title", popup, "AchievementUnlocked");
            return popup;
        });
        Prefab("UI/AchievementInfoPrefab", () =>
        {
            var info = Node("AchievementInfo", null);
            // AchievementInfo keeps the icon, the name and description as UILocalize, and the
            // score as a plain label. Its Close button acts through AchievementInfoCloseBtn.
            var achievementInfo = Add<AchievementInfo>(info);
            achievementInfo.icon = Sprite<UISprite>("Icon", info, "");
            achievementInfo.labelName = Label("Name", info, "").GetComponent<UILocalize>();
            achievementInfo.labelDesc = Label("Description", info, "").GetComponent<UILocalize>();
            achievementInfo.labelScore = Label("Score", info, null);
            Button("Close", info, null, null, "Close").gameObject.AddComponent<AchievementInfoCloseBtn>();
            return info;
        });
        Prefab("UI/LoadingScreenPrefab", () =>
        {
            var loading = Node("LoadingScreen", null);
            // LoadingScreen is given its ClickToContinue label in the same statement that adds it.
            Add<LoadingScreen>(loading).ClickToContinue = Label("ClickToContinue", loading, "ClickToContinue");
            return loading;
        });
        Prefab("UI/MainMenuBackgroundPrefab", () =>
        {
            var background = Node("MainMenuBackground", null);
            Add<MainMenuBackground>(background);
            return background;
        });
        Prefab("UI/FirstRunScreenPrefab", () =>
        {
            var firstRun = Node("FirstRunScreen", null);
            Add<FirstRunScreen>(firstRun);
            Label("Text", firstRun, "FirstRunText");
            // Unlike buttons that get their own component, this one passes its root and the name
            // Close in its middle arguments, and shows the key Continue.
            Button("Close", firstRun, firstRun, "Close", "Continue");
            return firstRun;
        });
        Prefab("Atlases/icons/Icons_atlas_1", () =>
        {
            var atlas = Node("Icons_atlas_1", null);
            // The atlas names 41 sprites: icon_camp_st2 first, then four per index from 0 to 9.
            // For i = 3 the loop adds icon_camp_st3, icon_camp_st3_brief, icon_surv_st3 and
            // icon_surv_st3_brief.
            var sprites = new List<string> { "icon_camp_st2" };
            for (int i = 0; i < 10; i++)
            {
                sprites.Add("icon_camp_st" + i);
                sprites.Add("icon_camp_st" + i + "_brief");
                sprites.Add("icon_surv_st" + i);
                sprites.Add("icon_surv_st" + i + "_brief");
            }
            // ConvertAll makes one UIAtlas.Sprite per name, with only the name set.
            Add<UIAtlas>(atlas).spriteList = sprites.ConvertAll(s => new UIAtlas.Sprite { name = s });
            return atlas;
        });
        // The element prefabs are registered after the panels that read them by path.
        RegisterElements();
    }

    /// <summary>
    /// Builds the shared content panel: a header label with its UILocalize stored beside it, a
    /// GridSlidable under Grid, and references to every element prefab the panel can show.
    /// </summary>
    private static GameObject ContentPanel()
    {
        var root = Node("ContentPanel", null);
        var panel = Add<ContentPanel>(root);
        panel.HeaderLabel = Label("Header", root, "");
        panel.HeaderLabelLocalize = panel.HeaderLabel.GetComponent<UILocalize>();
        panel.ContainerGrid = Add<GridSlidable>(Node("Grid", root));
        // Each element prefab is looked up by the path RegisterElements registers it under, so a
        // changed path must be changed in both places.
        panel.ProfileContainerPrefab = EngineHost.Prefab("UI/Menu/ProfileRow");
        panel.ProfileEditPrefab = EngineHost.Prefab("UI/Menu/ProfileEdit");
        panel.DailyBonusPrefab = EngineHost.Prefab("UI/Menu/DailyBonus");
        panel.CreateNewProfilePrefab = EngineHost.Prefab("UI/Menu/NewProfile");
        panel.SmallStageInfoPrefab = EngineHost.Prefab("UI/Menu/Stage");
        panel.BriefingInfoPrefab = EngineHost.Prefab("UI/Menu/Briefing");
        // Tab names and tab types are paired by index. Settings gets four tabs, from Controls with
        // settingsContols through Graphics with settingsGraphics. Store gets five, with Packs
        // paired with money.
        panel.SettingsPanelPrefab = TabPanel("Settings", new[] { "Controls", "Language", "Game", "Graphics" },
            TabElementType.settingsContols, TabElementType.settingsLocale, TabElementType.settingsGame, TabElementType.settingsGraphics);
        panel.TabContainerStorePanelPrefab = TabPanel("Store", new[] { "Weapons", "Armor", "Modifiers", "Support", "Packs" },
            TabElementType.weapon, TabElementType.armor, TabElementType.modif, TabElementType.StrikeSelect, TabElementType.money);
        // Both detail pages come from DetailedPage; the weapon page adds an extra Info button.
        panel.WeaponDetailedPanelPrefab = EngineHost.Prefab("UI/Menu/WeaponDetailed");
        panel.ShiledDetailedPanelPrefab = EngineHost.Prefab("UI/Menu/ShieldDetailed");
        panel.AvatarPrefab = EngineHost.Prefab("UI/Menu/Avatar");
        panel.AchievementPrefab = EngineHost.Prefab("UI/Menu/Achievement");
        return root;
    }

    private static void RegisterElements()
    {
        Prefab("UI/Menu/ProfileRow", () =>
        {
            var row = Node("ProfileRow", null);
            var container = Add<ProfileContainer>(row);
            // The Bg sprite starts with profile_common, the same name the common template below
            // holds.
            container.ProfileContainerBg = Sprite<UISlicedSprite>("Bg", row, "profile_common");
            container.ActiveSprite = Template<UISprite>(row, "profile_active");
            container.CommonSprite = Template<UISprite>(row, "profile_common");
            container.avatarContainer = Avatar("Avatar", row);
            container.ProfileNameLabel = Label("Name", row, null);
            container.RankLabel = Label("Rank", row, "").GetComponent<UILocalize>();
            container.SriteRank = Sprite<UISprite>("RankSprite", row, "");
            // The Select button passes its row and the name Load, and also carries
            // SelectProfileButton.
            container.ButtonSelect = Button("Select", row, row, "Load", "Select").gameObject.AddComponent<SelectProfileButton>();
            return row;
        });
        Prefab("UI/Menu/NewProfile", () =>
        {
            var element = Node("NewProfile", null);
            // Only the name input is stored on NewProfileContainerElement. The type command in
            // UiCommands can reach it by the path NameInput.
            var container = Add<NewProfileContainerElement>(element);
            Label("Title", element, "NewProfile");
            Label("Hint", element, "EnterName");
            container.NameInput = Add<UIInput>(Node("NameInput", element));
            container.NameInput.label = Label("Text", container.NameInput.gameObject, null);
            // Create is wired only through its middle arguments, with the element as target; it
            // gets no component of its own.
            Button("Create", element, element, "Create", "Create");
            return element;
        });
        Prefab("UI/Menu/ProfileEdit", () =>
        {
            var element = Node("ProfileEdit", null);
            var container = Add<ProfileEditContainer>(element);
            container.avatarContainer = Avatar("Avatar", element);
            container.text = Label("Info", element, null);
            container.rankSprite = Sprite<UISprite>("RankSprite", element, "");
            return element;
        });
        // A standalone avatar; the same helper fills the avatar slots in ProfileRow and
        // ProfileEdit. The helper returns the container, so the prefab root is that container's
        // object.
        Prefab("UI/Menu/Avatar", () => Avatar("Avatar", null).gameObject);
        Prefab("UI/Menu/DailyBonus", () =>
        {
            var element = Node("DailyBonus", null);
            var container = Add<DailyBonusContainer>(element);
            container.text = Label("Text", element, null);
            container.icons = new List<UISprite>();
            container.bgs = new List<UISlicedSprite>();
            // Five day slots, Day1 to Day5, each with an Icon child under its own background, so
            // index 0 of bgs and icons is Day1. Days 1 to 4 show money_pack and day 5 shows
            // supportTurret, because the test is i < 5.
            for (int i = 1; i <= 5; i++)
            {
                var day = Sprite<UISlicedSprite>("Day" + i, element, "daily_bg");
                container.bgs.Add(day);
                container.icons.Add(Sprite<UISprite>("Icon", day.gameObject, i < 5 ? "money_pack" : "supportTurret"));
            }
            return element;
        });
        // The star prefabs for stage tiles; the Stage element's container reads them back by path.
        Prefab("UI/Menu/StarFull", () => Sprite<UISprite>("StarFull", null, "star_full").gameObject);
        Prefab("UI/Menu/StarEmpty", () => Sprite<UISprite>("StarEmpty", null, "star_empty").gameObject);
        Prefab("UI/Menu/Stage", () =>
        {
            var element = Node("Stage", null);
            var container = Add<StageSmallContainer>(element);
            // The button behaviour sits on the stage element itself, not on a child.
            container.Button = Add<SmallStageInfoButton>(element);
            container.StageIndexText = Label("Index", element, null);
            container.LevelImage = Sprite<UIFilledSprite>("Image", element, "");
            // Stars is left empty; the container holds it together with the two star prefabs.
            container.StarParent = Node("Stars", element).transform;
            container.StarFullSprite = EngineHost.Prefab("UI/Menu/StarFull");
            container.StarEmptySprite = EngineHost.Prefab("UI/Menu/StarEmpty");
            return element;
        });
        Prefab("UI/Menu/Briefing", () =>
        {
            var element = Node("Briefing", null);
            var container = Add<BriefingInfoContainer>(element);
            container.iconBriefing = Sprite<UISlicedSprite>("Icon", element, "");
            container.BriefingText = Label("Text", element, "").GetComponent<UILocalize>();
            // Play is wired only by its middle arguments and is not stored, while Continue is kept
            // as a transform.
            Button("Play", element, element, "Play", "Play");
            container.ContinueButton = Button("Continue", element, element, "Continue", "Continue").transform;
            // Bonuses is a UIGrid with no children yet. Its container keeps the stage bonus and
            // campaign modifier prefabs next to it.
            container.bonusesTransform = Add<UIGrid>(Node("Bonuses", element)).transform;
            container.bonusesInfoPrefab = EngineHost.Prefab("UI/Menu/StageBonus");
            container.campaignModifiersInfoPrefab = EngineHost.Prefab("UI/Menu/CampaignModifiers");
            return element;
        });
        Prefab("UI/Menu/StageBonus", () =>
        {
            var element = Node("Bonus", null);
            var info = Add<StageBonusDetailedInfo>(element);
            // Two hidden templates on the bonus element hold star_full and star_empty, while the
            // visible Star sprite starts with no name.
            info.nameStarSpriteFull = Template<UISlicedSprite>(element, "star_full");
            info.nameStarSpriteEmpty = Template<UISlicedSprite>(element, "star_empty");
            info.starSprite = Sprite<UISlicedSprite>("Star", element, "");
            info.Description = Label("Description", element, "").GetComponent<UILocalize>();
            return element;
        });
        Prefab("UI/Menu/CampaignModifiers", () =>
        {
            var element = Node("Modifiers", null);
            Add<CampaignModifiersInfo>(element).Text = Label("Text", element, null);
            return element;
        });
        Prefab("UI/Menu/Achievement", () =>
        {
            var element = Node("Achievement", null);
            Add<AchivementButton>(element).Icon = Sprite<UISprite>("Icon", element, "");
            return element;
        });
        Prefab("UI/Menu/ShopItem", () => ShopItem("ShopItem", null).gameObject);
        Prefab("UI/Menu/ShopGrid", () =>
        {
            var grid = Node("ShopGrid", null);
            var container = Add<TabGridContainer>(grid);
            // Each grid keeps the standalone shop item as its element prefab, with the same part
            // layout as the news dialog buttons.
            container.ElementPrefab = EngineHost.Prefab("UI/Menu/ShopItem");
            container.Grid = Add<UIGrid>(Node("Items", grid));
            // Items are laid out four per line in 110 by 160 cells, so the fifth item starts the
            // second row.
            container.Grid.maxPerLine = 4;
            container.Grid.cellWidth = 110;
            container.Grid.cellHeight = 160;
            return grid;
        });
        Prefab("UI/Menu/SliderControl", () =>
        {
            var slider = Node("Slider", null);
            var control = Add<SliderControl>(slider);
            control.BgTrans = Sprite<UISprite>("Bg", slider, "slider_bg").transform;
            // Only the track is scaled, to 200 by 10; the Next and Current sprites are left as
            // made.
            control.BgTrans.localScale = new Vector3(200, 10, 1);
            control.Fg2Trans = Sprite<UISprite>("Next", slider, "slider_next").transform;
            control.FgTrans = Sprite<UISprite>("Current", slider, "slider_fg").transform;
            control.SliderName = Label("Name", slider, "").GetComponent<UILocalize>();
            control.SliderValue = Label("Value", slider, null);
            return slider;
        });
        Prefab("UI/Menu/WeaponDetailed", () =>
        {
            // The weapon page is the shared detail page plus an Info button that acts through
            // ShowWeaponInfo.
            var page = DetailedPage<WeaponDetailedInfo>("WeaponDetailed");
            Button("Info", page, null, null, "Info").gameObject.AddComponent<ShowWeaponInfo>();
            return page;
        });
        Prefab("UI/Menu/ShieldDetailed", () => DetailedPage<ShieldDetailedInfo>("ShieldDetailed"));
        Prefab("UI/Menu/ControlsPanel", () =>
        {
            var panel = Node("ControlsPanel", null);
            // Two rows: i = 0 makes SensitivityX with key Sensitivity_X, and i = 1 makes
            // SensitivityY with Sensitivity_Y. Each row holds a UISlider, a SliderSensetivity set
            // to that direction, and a UICheckbox that the SliderSensetivity keeps.
            for (int i = 0; i < 2; i++)
            {
                var go = Node(i == 0 ? "SensitivityX" : "SensitivityY", panel);
                Label("Label", go, i == 0 ? "Sensitivity_X" : "Sensitivity_Y");
                Add<UISlider>(go);
                var sensitivity = Add<SliderSensetivity>(go);
                sensitivity.Direction = i == 0 ? SliderDir.X : SliderDir.Y;
                sensitivity.checkBox = Add<UICheckbox>(go);
            }
            var accelerometer = Node("Accelerometer", panel);
            Label("Label", accelerometer, "Accelerometer");
            // The accelerometer row is only a checkbox, held by CheckBoxAccelerInput.
            Add<CheckBoxAccelerInput>(accelerometer).CheckBoxControl = Add<UICheckbox>(accelerometer);
            return panel;
        });
        Prefab("UI/Menu/LocalePanel", () =>
        {
            var panel = Node("LanguagePanel", null);
            Label("Label", panel, "Language");
            var list = Add<UIPopupList>(panel);
            // These five strings are the popup's items. The select command in UiCommands accepts
            // only an exact match, such as select LanguagePanel English.
            list.items = new List<string> { "English", "Русский", "Español", "Chinese", "German" };
            list.textLabel = Label("Selection", panel, null);
            // Both settings behaviours sit on the same object as the popup list.
            Add<SettingsLocaleContainer>(panel);
            Add<LocalizePopup>(panel);
            return panel;
        });
        Prefab("UI/Menu/GamePanel", () =>
        {
            var panel = Node("GamePanel", null);
            var go = Node("Difficulty", panel);
            Label("Label", go, "Difficulty");
            // Difficulty is a three-step slider. SliderDifficulty keeps the Mode label and its
            // UILocalize, which starts with an empty key.
            Add<UISlider>(go).numberOfSteps = 3;
            var difficulty = Add<SliderDifficulty>(go);
            difficulty.DifficultyNameLabel = Label("Mode", go, "");
            difficulty.DifficultyName = difficulty.DifficultyNameLabel.GetComponent<UILocalize>();
            // The rows are named by the enum's ToString, so the nodes are Music and Sounds. Each
            // row pairs a UISlider with a SliderVolume set to that volume.
            foreach (var volume in new[] { VolumeOf.Music, VolumeOf.Sounds })
            {
                go = Node(volume.ToString(), panel);
                Label("Label", go, volume == VolumeOf.Music ? "MusicVolume" : "SoundVolume");
                Add<UISlider>(go);
                Add<SliderVolume>(go).Vol = volume;
            }
            return panel;
        });
        Prefab("UI/Menu/GraphicsPanel", () =>
        {
            var panel = Node("GraphicsPanel", null);
            // SettingsGraphicsContainer keeps only the Antialiasing row, set below.
            var container = Add<SettingsGraphicsContainer>(panel);
            var grass = Node("Grass", panel);
            Label("Label", grass, "Grass");
            Add<CheckBoxGrassRendering>(grass).CheckBoxControl = Add<UICheckbox>(grass);
            var go = Node("LifeBars", panel);
            Label("Label", go, "LifeBars");
            // Life bars get three steps and models get two. Each row's behaviour keeps its Mode
            // label's UILocalize, which starts at AlLifeBar and HighModelQuality respectively.
            Add<UISlider>(go).numberOfSteps = 3;
            Add<SliderLifeBar>(go).CurrentRenderingName = Label("Mode", go, "AlLifeBar").GetComponent<UILocalize>();
            go = Node("Models", panel);
            Label("Label", go, "ModelQuality");
            Add<UISlider>(go).numberOfSteps = 2;
            Add<SliderLodSettings>(go).CurrentRenderingName = Label("Mode", go, "HighModelQuality").GetComponent<UILocalize>();
            go = Node("Antialiasing", panel);
            container.AntialiasingSettingsParent = go;
            // The antialiasing row is built differently from the other rows. Its behaviour is
            // added before the slider, it keeps its header label, background and thumb, and both
            // the row and the thumb get a BoxCollider.
            var aa = Add<SliderAASettings>(go);
            aa.header = Label("Label", go, "Antialiasing");
            Add<UISlider>(go).numberOfSteps = 3;
            Add<BoxCollider>(go);
            aa.bg = Sprite<UISprite>("Bg", go, "slider_bg");
            aa.thumb = Sprite<UISprite>("Thumb", go, "slider_thumb");
            Add<BoxCollider>(aa.thumb.gameObject);
            aa.CurrentRenderingName = Label("Mode", go, "").GetComponent<UILocalize>();
            return panel;
        });
        Prefab("UI/Menu/TabButton", () =>
        {
            var tab = Node("TabButton", null);
            var button = Add<TabElementButton>(tab);
            button.NameLabel = Label("Label", tab, "").GetComponent<UILocalize>();
            // The shop grid is read once and fills five of the nine slots, so those slots hold the
            // same prefab object. The four settings panels sit between them in the order Controls,
            // Locale, Game, Graphics.
            var shop = EngineHost.Prefab("UI/Menu/ShopGrid");
            button.TypePrefabs = new List<GameObject>
            {
                shop, shop, shop, shop, EngineHost.Prefab("UI/Menu/ControlsPanel"), EngineHost.Prefab("UI/Menu/LocalePanel"),
                EngineHost.Prefab("UI/Menu/GamePanel"), EngineHost.Prefab("UI/Menu/GraphicsPanel"), shop,
            };
            return tab;
        });
    }

    // The weapon and the shield detail pages: the same parts on a WeaponDetailedInfo or a
    // ShieldDetailedInfo, whose fields have the same names.
    private static GameObject DetailedPage<T>(string name) where T : Component
    {
        var page = Node(name, null);
        // info is dynamic, so each field below is looked up by name at run time on whichever T is
        // given. A T without one of these fields fails when that line runs, not at compile time.
        dynamic info = Add<T>(page);
        info.WeaponName = Label("Name", page, "").GetComponent<UILocalize>();
        info.weaponSprite = Sprite<UISprite>("Icon", page, "");
        info.UpgadeSprite = Sprite<UIFilledSprite>("UpgradeLevel", page, "upgrade_bar");
        info.SlidersTrans = Node("Sliders", page).transform;
        info.SliderControlPrefab = EngineHost.Prefab("UI/Menu/SliderControl");
        // Upgrade and Sell pass the page and a name in their middle arguments and no label key.
        // The label found on or under each button is kept.
        info.UpgradeName = Button("Upgrade", page, page, "UpgradeClicked", null).GetComponentInChildren<UILabel>();
        info.SellBtn = Button("Sell", page, page, "Sell", null).gameObject;
        // SellName is read back through info.SellBtn, so SellBtn must be assigned first.
        info.SellName = info.SellBtn.GetComponentInChildren<UILabel>();
        return page;
    }

    /// <summary>
    /// Builds a tab container. It keeps the tab button prefab, an empty Tabs parent, and list
    /// copies of the keys and types, paired by index.
    /// </summary>
    private static GameObject TabPanel(string name, string[] keys, params TabElementType[] types)
    {
        var root = Node(name, null);
        var container = Add<TabContainer>(root);
        container.ButtonTabPrefab = EngineHost.Prefab("UI/Menu/TabButton");
        container.ButtonsTabElementsTransForm = Node("Tabs", root).transform;
        container.ElementsNameKeys = new List<string>(keys);
        container.ElementsPrefabs = new List<TabElementType>(types);
        return root;
    }

    /// <summary>
    /// A shop item: background, icon, localized name, plain cost label and a Buy sprite. The
    /// upgrade bar sits under its own UpgradeParent node, which is stored too.
    /// </summary>
    private static TabGridElement ShopItem(string name, GameObject parent)
    {
        var item = Node(name, parent);
        var element = Add<TabGridElement>(item);
        element.Background = Sprite<UISlicedSprite>("Bg", item, "btn_shopItemBack");
        element.ItemSprite = Sprite<UISprite>("Icon", item, "");
        element.LabelName = Label("Name", item, "").GetComponent<UILocalize>();
        element.CostLabel = Label("Cost", item, null);
        element.BuyParent = Sprite<UISprite>("Buy", item, "btn_buy").gameObject;
        element.UpgradeParent = Node("UpgradeParent", item);
        element.UpgradeLevel = Sprite<UIFilledSprite>("Level", element.UpgradeParent, "upgrade_bar");
        return element;
    }

    /// <summary>
    /// The Frame sprite is not stored; only the Face sprite, which starts at avatar_0, is kept on
    /// the container.
    /// </summary>
    private static AvatarContainer Avatar(string name, GameObject parent)
    {
        var go = Node(name, parent);
        var avatar = Add<AvatarContainer>(go);
        Sprite<UISlicedSprite>("Frame", go, "avatar_frame");
        avatar.Avatar = Sprite<UISprite>("Face", go, "avatar_0");
        return avatar;
    }

    // A sprite whose name the code copies: a disabled component on the element, so it is not drawn.
    private static T Template<T>(GameObject go, string spriteName) where T : UISprite
    {
        var sprite = Add<T>(go);
        sprite.spriteName = spriteName;
        // Because it is disabled, the template is also left out by the screen command in
        // UiCommands, which skips disabled behaviours.
        sprite.enabled = false;
        return sprite;
    }
}
