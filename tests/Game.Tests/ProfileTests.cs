/*
 * Checks the profile and progression rules by driving Profile.Current directly rather than through
 * the menus: money, experience and ranks, owned and campaign weapons, stage unlocking, and the
 * save and reload round trip. Most tests first call TestGame.Start so a starter profile exists;
 * RankHelper is checked on its own. TestGame.Start(true) restarts and loads what was saved, so a
 * value that survives it was persisted. The game-state and level-load tests hook static events and
 * unhook them before asserting, so later tests see no stray listener.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void TheGameStartsThroughGameContentIntoTheMenuWithASavedStarterProfile()
    {
        // A plain start must land on the main menu with InitProfileMoney, the RPK as the only
        // weapon, and the profile list saved under the profiles key. The engine must have recorded
        // no exception.
        TestGame.Start();
        Assert.Equal(GameState.Menu, GameStateManager.CurrentState);
        Assert.Equal(GUIScreen.MainMenuScreen, GuiManager.CurrentScreen);
        Assert.Equal(PriceManager.InitProfileMoney, Profile.Current.Money);
        Assert.True(Profile.Current.HasWeapon(PlayersWeapons.RPK, false));
        Assert.Equal(1, Profile.Current.GetNumOfWeapons());
        Assert.Contains("Player", PlayerPrefs.GetString("profiles"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void OnlyTheFirstStartShowsTheFirstRunScreenAndItsButtonGivesBackTheMenu()
    {
        // Start returns true on a clean start, by which point the first-run screen is gone and the
        // main menu is up. A restart over saved data returns false.
        Assert.True(TestGame.Start());
        Assert.Null(Object.FindObjectOfType<FirstRunScreen>());
        Assert.NotNull(GameObject.Find("MainMenuUI(Clone)"));
        TestGame.Ui("click Campaign");
        Assert.Equal(GUIScreen.CampaignScreen, GuiManager.CurrentScreen);
        Assert.False(TestGame.Start(true));
    }

    [Fact]
    public void AProfileEarnsMoneyAndExperienceAndRanksUp()
    {
        TestGame.Start();
        var p = Profile.Current;
        // One paid kill of a soldier with the RPK adds 100 money to the starting 1000 and 100
        // experience, and earns Welcome once achievements are processed.
        p.Hit(PlayersWeapons.RPK, UnitName.Soldier, true);
        AchievementHelper.ProcessAchievemnts();
        Assert.True(p.HasAchievement(AchievementName.Welcome));
        Assert.Equal(1, p.KillCount);
        Assert.Equal(1, p.GetKillCount(UnitName.Soldier, PlayersWeapons.RPK));
        Assert.Equal(1000 + 100, p.Money);
        Assert.Equal(100, p.Experience);

        // 100 plus the threshold less 100 lands exactly on Sergeant's experience; 1100 − 600 then
        // leaves 500.
        p.AddExperience(RankHelper.GetRankXp(Rank.Sergeant) - 100);
        Assert.Equal(Rank.Sergeant, p.Rank);
        p.SubMoney(600);
        Assert.Equal(500, p.Money);
    }

    [Fact]
    public void ARankChangesExactlyAtItsExperience()
    {
        // One point short of Corporal is still Recruit. The largest int still maps to Overlord,
        // and the higher rank has more HP.
        Assert.Equal(Rank.Recruit, RankHelper.GetRank(RankHelper.GetRankXp(Rank.Corporal) - 1));
        Assert.Equal(Rank.Corporal, RankHelper.GetRank(RankHelper.GetRankXp(Rank.Corporal)));
        Assert.Equal(Rank.Overlord, RankHelper.GetRank(int.MaxValue));
        Assert.True(RankHelper.GetRankHP(Rank.Corporal) > RankHelper.GetRankHP(Rank.Recruit));
    }

    [Fact]
    public void AWeaponIsBoughtAndUpgradedUpToItsLastLevel()
    {
        TestGame.Start();
        var p = Profile.Current;
        // -2 marks a weapon that is not owned.
        Assert.Equal(-2, p.WeaponUpgradeLevel(PlayersWeapons.M2, false));
        p.AddWeapon(PlayersWeapons.M2, 0);
        // After buying at level 0, seven upgrades reach MaxUpgradeLevel; the count of 2 is the RPK
        // plus M2.
        for (int i = 0; i < 7; i++)
        {
            p.UpgradeWeapon(PlayersWeapons.M2);
        }
        Assert.Equal(WeaponUpgradeHelper.MaxUpgradeLevel, p.WeaponUpgradeLevel(PlayersWeapons.M2, false));
        Assert.Equal(2, p.GetNumOfWeapons());

        // A campaign stage hands out its own kit; the bought weapons are not in it.
        p.ClearCampaignWeapons();
        p.AddCampaignWeapons(PlayersWeapons.GAU8, 0);
        // With the campaign flag, M2 reads -2 and GAU8 is owned; without it, GAU8 is not owned.
        Assert.Equal(-2, p.WeaponUpgradeLevel(PlayersWeapons.M2, true));
        Assert.True(p.HasWeapon(PlayersWeapons.GAU8, true));
        Assert.False(p.HasWeapon(PlayersWeapons.GAU8, false));
    }

    [Fact]
    public void AProfileSavesAndLoadsBackUnchanged()
    {
        TestGame.Start();
        var p = Profile.Current;
        // Every part of the profile is changed, so each one appears in the serialized text
        // compared after the reload.
        p.AddMoney(4321);
        p.AddExperience(777);
        p.AddWeapon(PlayersWeapons.PTGun, 2);
        p.AddShield(ShieldType.Energy, 1);
        p.AddSupport(AircraftSupportWeaponType.Mine, 3);
        p.AddModifier(ProjectileType.Bullet, ModifierEffect.BulletPlusOne, 20, false);
        p.AddAchievement(AchievementName.Sniper, 0);
        p.Hit(PlayersWeapons.PTGun, UnitName.Abrams, true);
        p.AddStageBonus(2, Bonus.Friend);
        p.OnSatgeComplete(Level.Level0, 0, true);
        p.Avatar = 4;
        p.UnlockAll = true;
        p.SetLanguage(Language.German);
        p.GraphicsSettings.GrassRendering = false;
        // The last weapon id is held by ProfileManager and is checked on its own after the reload.
        ProfileManager.SetLastWeaponUniqueId(12);
        string saved = p.Serialize();
        p.Save();

        TestGame.Start(true);
        // NotSame shows the profile was rebuilt from storage and not kept in memory.
        Assert.NotSame(p, Profile.Current);
        Assert.Equal(saved, Profile.Current.Serialize());
        Assert.Equal(12, ProfileManager.GetLastWeaponUniqueId());
        Assert.Equal(1, Profile.Current.GetShieldLvl(ShieldType.Energy));
        // The saved language also becomes Localization's current one.
        Assert.Equal("German", Localization.instance.currentLanguage);
    }

    [Fact]
    public void GameStateChangesReachTheirListeners()
    {
        TestGame.Start();
        var seen = new List<GameState>();
        // The listener records the state as seen inside the callback, so it shows the new state is
        // already set when listeners run.
        System.Action listener = () => seen.Add(GameStateManager.CurrentState);
        GameStateManager.OnGameStateChanged += listener;
        GameStateManager.ChangeGameState(GameState.OnPause);
        GameStateManager.OnGameStateChanged -= listener;
        Assert.Equal(new[] { GameState.OnPause }, seen);
        Assert.Equal(GUIScreen.IngamePauseScreen, GuiManager.CurrentScreen);
    }

    [Fact]
    public void ALevelLoadSetsUpItsTurretsBeforeItIsAnnouncedAndThenAwaitsThePlayer()
    {
        TestGame.Start();
        int turrets = -1;
        // Read during the announcement: a count of 2 means the turrets are loaded before
        // OnGameContentInitialized fires. One frame is enough for the load.
        System.EventHandler announced = (s, e) => turrets = TurretHelper.LoadedTurretsCount;
        GameContent.OnGameContentInitialized += announced;
        Application.LoadLevel("Level1");
        EngineHost.RunFrames(1);
        GameContent.OnGameContentInitialized -= announced;
        Assert.Equal(2, turrets);
        Assert.Equal(Level.Level1, GameContent.Instance.CurrentLevel);
        Assert.Equal(GameState.WaitingUserForStartLevel, GameStateManager.CurrentState);
    }

    [Fact]
    public void AStageOpensOnlyWhenThePreviousOneIsComplete()
    {
        TestGame.Start();
        var p = Profile.Current;
        Assert.Equal(0, p.GetOpenedStage(Level.Level0, false));
        Assert.False(p.IsStageOpened(Level.Level0, 1, false));

        // Starting a stage and reaching wave 3 records that wave but opens nothing.
        p.OnSatgeInit(Level.Level0, 0, false);
        p.OnNextWave(Level.Level0, 0, 3, false);
        Assert.Equal(3, p.GetStageLastWave(Level.Level0, 0, false));
        Assert.False(p.IsStageOpened(Level.Level0, 1, false));

        // Completing stage 0 opens stage 1 and resets its last wave to 0. The campaign flag and
        // Level1 keep their own progress.
        p.OnSatgeComplete(Level.Level0, 0, false);
        Assert.True(p.IsStageOpened(Level.Level0, 1, false));
        Assert.Equal(1, p.GetOpenedStage(Level.Level0, false));
        Assert.Equal(0, p.GetStageLastWave(Level.Level0, 0, false));
        Assert.False(p.IsStageOpened(Level.Level0, 1, true));
        Assert.False(p.IsStageOpened(Level.Level1, 1, false));
    }
}
