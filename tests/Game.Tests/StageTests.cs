/*
 * Plays stages in the engine and checks gameplay: waves and unit routes, objectives against
 * turrets, stage completion and failure with their rewards, support strikes, unit weapons and the
 * mission XML round trip. TestGame.Play starts a stage, with an optional action that sets up the
 * profile. The helpers read a stage from the Missions resource, list the live ground units of the
 * current wave, spawn units at rank 1 and step frames until a condition holds. Every wait is
 * bounded by a frame count, so a stuck stage fails an assertion instead of hanging.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Scoreloop;
using UnityEngine;
using Xunit;

public class StageTests
{
    /// <summary>
    /// The level number is passed as a string. campaign picks CampaignStages and otherwise
    /// SurvivalStages, and index is the stage's place in that list.
    /// </summary>
    private static StageInformation Stage(bool campaign, int index, Level level = Level.Level0)
    {
        var info = MissionManager.ReadMissionInformation(((int)level).ToString(), "Missions/Missions");
        return (campaign ? info.CampaignStages : info.SurvivalStages)[index];
    }

    /// <summary>
    /// ToList makes a copy, so callers may kill units while looping over it; inactive units are
    /// left out.
    /// </summary>
    private static List<GroundUnitBase> Units()
    {
        return MissionManager.CurrentWave.AliveUnits.OfType<GroundUnitBase>().Where(u => u.IsActive).ToList();
    }

    private static GroundUnitBase Spawn(UnitName type, Vector3 position)
    {
        return MissionManager.AddGroundUnit(type, position, StageRank.Rank1).GetComponent<GroundUnitBase>();
    }

    /// <summary>
    /// done is checked before each frame and once more at the end, so the result reflects the last
    /// frame even when maxFrames runs out. 900 frames is 30 seconds. done may have side effects,
    /// which KillWaves uses.
    /// </summary>
    private static bool RunUntil(System.Func<bool> done, int maxFrames = 900)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            EngineHost.RunFrames(1);
        }
        return done();
    }

    /// <summary>
    /// Kills every active unit on each check, so units of later waves die as they appear, for at
    /// most 300 frames. It asserts nothing; callers check the state.
    /// </summary>
    private static void KillWaves()
    {
        RunUntil(() =>
        {
            foreach (UnitBase unit in MissionManager.CurrentWave.AliveUnits.Where(u => u.IsActive).ToList())
            {
                unit.Health = -1;
            }
            return GameStateManager.CurrentState == GameState.StageComplete;
        }, 300);
    }

    [Fact]
    public void AStageStartsAndItsFirstWaveDrivesAlongItsRoutes()
    {
        TestGame.Play(Stage(false, 0));
        Assert.Equal(GameState.InGame, GameStateManager.CurrentState);
        Assert.Equal(0, MissionManager.CurrentWaveIndex);
        // Four units: the stage was started once after the scene load, not twice.
        Assert.Equal(4, MissionManager.CurrentWave.TotalUnitsInWave);

        GroundUnitBase hummer = Units().First(u => u.UnitType == UnitName.Hummer);
        Vector3 start = hummer.Transform.position;
        EngineHost.RunFrames(60);
        // Two seconds at 40 a second toward the turrets, heading for a point of the fast route.
        Assert.InRange((hummer.Transform.position - start).magnitude, 79f, 81f);
        Vector3 position = hummer.Transform.position;
        // Facing within 1 degree of some point of the fast route shows the hummer is steering
        // along that route.
        Assert.Contains(MissionManager.GetRouteOfType(RouteType.Fast).path, p => Vector3.Angle(hummer.Transform.forward, p.WsCenter - position) < 1f);
    }

    [Fact]
    public void AUnitReachingItsTriggerTakesItsObjectiveAndDamagesATurret()
    {
        TestGame.Play(Stage(false, 0));
        GroundUnitBase hummer = Units().First(u => u.UnitType == UnitName.Hummer);
        // Waits for a trigger to hand out an objective. The first assault trigger is Assault0, and
        // its target is sector 0's turret.
        Assert.True(RunUntil(() => hummer.Objective != null));
        Assert.Equal(GroundUnitObjectiveState.DestroyingTurretTarget, hummer.Objective.ObjectiveState);
        Assert.Equal("Assault0", hummer.CurrentTriggerObject.Info.Name);

        ObjectiveForEnemy turret = TurretHelper.GetTurretOfSector(0).ThisObjectiveObject;
        Assert.Same(turret, hummer.Target);
        // A unit going for the turret the player sits in raises the engage warning, the first too.
        EngineHost.RunFrames(2);
        Assert.True(GameObject.Find("GuiManager").transform.Find("WarningEngage(Clone)").gameObject.activeSelf);
        // Then the turret's hit points, as a fraction of 1, must drop.
        Assert.True(RunUntil(() => turret.HitPoints01 < 1f));
    }

    [Fact]
    public void KillingTheLastWaveCompletesTheStageWithItsBonusesMoneyAndExperienceSaved()
    {
        TestGame.Play(Stage(false, 0));
        int money = Profile.Current.Money, exp = Profile.Current.Experience;
        // Cleared so only this stage's submissions are checked.
        ScoreController.Submitted.Clear();
        KillWaves();

        Assert.Equal(GameState.StageComplete, GameStateManager.CurrentState);
        Assert.NotNull(Object.FindObjectOfType(typeof(StageComplete)));
        // Survival stage 0 earns its Shield bonus.
        Assert.True(Profile.Current.HasBonus(0, Bonus.Shield));
        // Survival pays money for kills and for the stage; both grow the experience.
        Assert.True(Profile.Current.Money > money);
        Assert.True(Profile.Current.Experience > exp);
        // The stage's experience goes to the main board, its three stars to the stage's board.
        Assert.Contains(ScoreController.Submitted, s => s.Mode == 0 && s.Result == ScoreloopHelper.StageExp);
        Assert.Contains(ScoreController.Submitted, s => s.Mode == 2 && s.Result == 3);

        money = Profile.Current.Money;
        exp = Profile.Current.Experience;
        // After the restart, money, experience and the bonus must match, so all three were saved.
        TestGame.Start(true);
        Assert.Equal(money, Profile.Current.Money);
        Assert.Equal(exp, Profile.Current.Experience);
        Assert.True(Profile.Current.HasBonus(0, Bonus.Shield));
    }

    [Fact]
    public void AHitTakenByABoughtShieldLosesTheSturdyBonus()
    {
        // The shield is bought in the setup action before the stage starts. One small hit on
        // sector 0's turret with the shield present costs Sturdy but keeps Spitfire.
        TestGame.Play(Stage(false, 1), () => Profile.Current.AddShield(ShieldType.Energy, 0));
        TurretHelper.GetTurretOfSector(0).ThisObjectiveObject.Hit(1f);
        KillWaves();

        Assert.Equal(GameState.StageComplete, GameStateManager.CurrentState);
        Assert.True(Profile.Current.HasBonus(1, Bonus.Spitfire));
        Assert.False(Profile.Current.HasBonus(1, Bonus.Sturdy));
    }

    [Fact]
    public void LosingEveryTurretFailsTheStage()
    {
        TestGame.Play(Stage(false, 0));
        // Turrets fall in sector order, one a frame, and the state is still InGame before each, so
        // only the last loss ends the stage. A failed stage still sets StageComplete, but it shows
        // StageFailed and not StageComplete.
        foreach (Turret turret in TurretHelper.GetLoadedTurrets().OrderBy(t => t.Sector).ToList())
        {
            Assert.Equal(GameState.InGame, GameStateManager.CurrentState);
            turret.ThisObjectiveObject.Hit(1e6f);
            EngineHost.RunFrames(1);
        }
        Assert.Equal(GameState.StageComplete, GameStateManager.CurrentState);
        Assert.NotNull(Object.FindObjectOfType(typeof(StageFailed)));
        Assert.Null(Object.FindObjectOfType(typeof(StageComplete)));
    }

    [Fact]
    public void ALevelStartedWithNoStageWaitingRunsTheEndlessStageGroupAfterGroup()
    {
        TestGame.Start();
        // Loading scene 1 without Play leaves no stage chosen. Holding Space for one frame starts
        // the level, which falls back to the endless stage.
        EngineHost.LoadScene(1);
        EngineHost.RunFrames(2);
        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.RunFrames(1);
        EngineHost.SetKey(KeyCode.Space, false);
        var wave = Assert.IsType<InfinityWave>(MissionManager.CurrentWave);
        // It is a timekiller stage with an InfinityWave, and the selected turret has a weapon.
        Assert.True(MissionManager.CurrentStageInfo.isTimekillerStage);
        Assert.NotNull(TurretHelper.SelectedTurret.CurrentWeapon);
        Assert.True(RunUntil(() => Units().Count > 0));
        // Groups count from 1. Clearing the field on each check moves the wave to group 2, whose
        // units then appear with no exception logged.
        Assert.Equal(1, wave.currentGroup);
        Assert.True(RunUntil(() =>
        {
            foreach (UnitBase unit in wave.AliveUnits.Where(u => u.IsActive).ToList())
            {
                unit.Health = -1;
            }
            return wave.currentGroup == 2;
        }));
        Assert.True(RunUntil(() => Units().Count > 0));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Theory]
    [InlineData(AircraftSupportWeaponType.Artillery)]
    [InlineData(AircraftSupportWeaponType.Rockets)]
    [InlineData(AircraftSupportWeaponType.LaserBeam)]
    [InlineData(AircraftSupportWeaponType.EMP)]
    [InlineData(AircraftSupportWeaponType.Mine)]
    [InlineData(AircraftSupportWeaponType.TurretSupport)]
    public void EachSupportStrikeHitsTheUnitsInItsAreaAndGoesOnCooldown(AircraftSupportWeaponType type)
    {
        // The strike is granted in setup so its button can be used.
        TestGame.Play(Stage(false, 0), () => Profile.Current.AddSupport(type));
        // Fly mode gets 90 frames to settle before the ground point under the view is taken as the
        // target.
        GameViewCamera.BeginFlyMode();
        EngineHost.RunFrames(90);
        Vector3 point = GameViewCamera.ViewVectorHitGround.point;
        // The support turret blows up when anything touches it, so its target stands off a little.
        GroundUnitBase unit = Spawn(UnitName.Abrams, point);
        unit.Transform.position = point + (type == AircraftSupportWeaponType.TurretSupport ? new Vector3(20, 0, 0) : Vector3.zero);
        // With navigation off, the tank stays on the target.
        unit.GetComponent<GroundUnitMovement>().SetNavigationAllowed(false);
        float health = unit.Health;

        // Buttons are indexed by the strike type's value.
        CooldownControl button = AircraftSelectContainer.Instance.Buttons[(int)type];
        button.SendMessage("OnClick");
        Assert.Equal(GameState.InGame, GameStateManager.CurrentState);
        // One click fires at once: the state stays InGame, and the button is on cooldown and
        // disabled.
        Assert.True(button.StartCd);
        Assert.False(button.EnabledForClick);
        // EMP does no damage; within 2 frames it disables the tank's movement instead.
        if (type == AircraftSupportWeaponType.EMP)
        {
            EngineHost.RunFrames(2);
            Assert.False(unit.GetComponent<GroundUnitMovement>().enabled);
        }
        else
        {
            Assert.True(RunUntil(() => unit.Health < health));
        }
    }

    [Fact]
    public void AMineLaidInATriggerZoneWaitsThereForAUnit()
    {
        TestGame.Play(Stage(false, 0), () => Profile.Current.AddSupport(AircraftSupportWeaponType.Mine));
        GameViewCamera.BeginFlyMode();
        EngineHost.RunFrames(90);
        // The mine is dropped where the view points. The test then moves it 2 above the Tanks0
        // trigger, where it must still be waiting after 30 frames.
        AircraftSelectContainer.Instance.Buttons[(int)AircraftSupportWeaponType.Mine].SendMessage("OnClick");
        Assert.True(RunUntil(() => Object.FindObjectOfType<AircraftWeaponMine>() != null));
        var mine = Object.FindObjectOfType<AircraftWeaponMine>();
        TriggerObject zone = Object.FindObjectsOfType<TriggerObject>().First(t => t.Info.Name == "Tanks0");
        mine.Transform.position = zone.Transform.position + Vector3.up * 2;
        EngineHost.RunFrames(30);
        Assert.True(mine.gameObject.activeSelf);

        // A tank placed at the zone, 2 below the mine, sets it off within 10 frames, and the mine
        // is deactivated.
        GroundUnitBase unit = Spawn(UnitName.Abrams, mine.Transform.position);
        unit.Transform.position = mine.Transform.position - Vector3.up * 2;
        float health = unit.Health;
        Assert.True(RunUntil(() => unit.Health < health, 10));
        Assert.False(mine.gameObject.activeSelf);
    }

    [Fact]
    public void TheHudButtonOpensTargetingWhereAStrikeNotOwnedIsRefusedAndAMineIsUsedUp()
    {
        TestGame.Play(Stage(false, 0), () => Profile.Current.AddSupport(AircraftSupportWeaponType.Mine));
        CooldownControl rockets = AircraftSelectContainer.Instance.Buttons[(int)AircraftSupportWeaponType.Rockets];
        CooldownControl mine = AircraftSelectContainer.Instance.Buttons[(int)AircraftSupportWeaponType.Mine];
        // Rockets are not owned, so that button is disabled, and clicking it does not leave
        // targeting.
        Assert.False(rockets.EnabledForClick);
        TestGame.Ui("click ButtonSupport");
        Assert.Equal(GameState.AircraftTargetingMode, GameStateManager.CurrentState);
        rockets.SendMessage("OnClick");
        Assert.Equal(GameState.AircraftTargetingMode, GameStateManager.CurrentState);

        // The one mine is used, returning to InGame with 0 left. After the cooldown the button is
        // enabled again, but with none left a click keeps targeting.
        mine.SendMessage("OnClick");
        Assert.Equal(GameState.InGame, GameStateManager.CurrentState);
        Assert.Equal(0, Profile.Current.GetSupportCount(AircraftSupportWeaponType.Mine));
        Assert.True(RunUntil(() => mine.EnabledForClick));
        TestGame.Ui("click ButtonSupport");
        mine.SendMessage("OnClick");
        Assert.Equal(GameState.AircraftTargetingMode, GameStateManager.CurrentState);
    }

    [Fact]
    public void OnAPhoneTheTargetingViewStopsWhenItsDraggingFingerLiftsAndAnotherStays()
    {
        TestGame.Play(Stage(false, 0));
        // Touch input applies once the platform is set to iPhone, and the support button opens the
        // targeting view.
        EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
        TestGame.Ui("click ButtonSupport");
        EngineHost.RunFrames(90);
        Transform cam = GameViewCamera.MainCameraTransform;
        // Finger 2 is held still on the right while finger 1 drags 4 up per frame.
        var still = new Touch { fingerId = 2, position = new Vector2(900, 300), phase = TouchPhase.Stationary };
        var drag = new Touch { fingerId = 1, position = new Vector2(600, 300), deltaPosition = new Vector2(0, 4), phase = TouchPhase.Moved };
        Vector3 start = cam.position;
        EngineHost.SetTouches(drag, still);
        EngineHost.RunFrames(3);
        Assert.NotEqual(start, cam.position);
        // Finger 1 lifts; from the next frame only finger 2 remains.
        drag.phase = TouchPhase.Ended;
        EngineHost.SetTouches(drag, still);
        EngineHost.RunFrames(1);

        EngineHost.SetTouches(still);
        EngineHost.RunFrames(1);
        // After one frame to settle, the camera must not move again even though finger 2 is still
        // down, so the still finger does not take over the drag.
        Vector3 lifted = cam.position;
        EngineHost.RunFrames(5);
        EngineHost.SetTouches();
        Assert.Equal(lifted, cam.position);
    }

    [Fact]
    public void AHighRankUnitsMarkIsFreedAtItsDeathAndShownOverTheNextOne()
    {
        TestGame.Play(Stage(false, 0));
        // A Rank3 hummer gets a mark showing rank 3.
        GroundUnitBase first = MissionManager.AddGroundUnit(UnitName.Hummer, new Vector3(0, 0, 300), StageRank.Rank3).GetComponent<GroundUnitBase>();
        HighRankUnitSpriteControl mark = Object.FindObjectOfType<HighRankUnitSpriteControl>();
        Assert.Equal(StageRank.Rank3, mark.rank);
        first.Health = -1;
        // Two frames after its death the mark is free, and the next high-rank unit, at Rank2,
        // reuses the same mark.
        EngineHost.RunFrames(2);
        Assert.True(mark.free);

        MissionManager.AddGroundUnit(UnitName.Hummer, new Vector3(0, 0, 300), StageRank.Rank2);
        Assert.Same(mark, Object.FindObjectOfType<HighRankUnitSpriteControl>());
        Assert.Equal(StageRank.Rank2, mark.rank);
    }

    /// <summary>
    /// Serealize writes the level as a child of a fresh Missions root, and that first child is
    /// returned.
    /// </summary>
    private static XmlElement Write(LevelMissionInformation level)
    {
        var doc = new XmlDocument();
        XmlElement root = doc.CreateElement("Missions");
        doc.AppendChild(root);
        LevelMissionInformation.Serealize(ref doc, ref root, level);
        return (XmlElement)root.FirstChild;
    }

    [Fact]
    public void TheMissionXmlThatSerealizeWritesReadsBackTheSame()
    {
        TestGame.Start();
        // Written, read back and written again, the XML must match exactly.
        XmlElement written = Write(MissionManager.ReadMissionInformation("1", "Missions/Missions"));
        LevelMissionInformation read = LevelMissionInformation.Deserialize(written);
        Assert.Equal(written.OuterXml, Write(read).OuterXml);

        // The second trigger of the first global group makes engineers build a jammer at 60, 0,
        // 380.
        TriggerInformation engineers = read.GlobalLevelTriggers[0][1];
        Assert.Equal(UnitName.Engineer, engineers.AffectUnits);
        Assert.Equal("Prefabs/Jammer", engineers.Objectives[0].CrafingGameObjectPrefabPath);
        Assert.Equal(new Vector3(60, 0, 380), engineers.Objectives[0].CraftPostion);
        Assert.Equal(3, read.GlobalLevelTriggers.Count);
        Assert.Equal(new[] { AircraftSupportWeaponType.Artillery, AircraftSupportWeaponType.Mine }, read.CampaignStages[1].StageSupport);
        // The stage's atlas is written back, and a stage with no triggers is written at all.
        var stage = (XmlElement)written.FirstChild.FirstChild;
        Assert.Equal("Atlases/icons/Icons_atlas_1", stage.GetAttribute(StageInformation.StageAtlasPrefabPathAtt));
        // With the stage's triggers element removed, writing it again must not fail.
        stage.RemoveChild(stage.SelectSingleNode(StageInformation.TagTriggers));
        Write(LevelMissionInformation.Deserialize(written));

        // A group's delay written where the decimal mark is a comma reads back where it is a point.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // CurrentCulture is shared by the whole process, so finally puts it back whatever happens.
        try
        {
            read.SurvivalStages[0].StageWaves[0][0].DelayFromPrevious = 2.5f;
            // 2.5 is written under de-DE and read back under en-US, and must still read as 2.5.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            written = Write(read);
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Assert.Equal(2.5f, LevelMissionInformation.Deserialize(written).SurvivalStages[0].StageWaves[0][0].DelayFromPrevious);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AWaveCountsEachUnitOnceAndReleasesTheNextGroupWhenTheFieldIsClear()
    {
        TestGame.Play(Stage(false, 0));
        // Stage 0's first wave starts with four units.
        Assert.Equal(4, MissionManager.CurrentWave.AliveUnitsNow);
        foreach (UnitBase unit in Units())
        {
            unit.Health = -1;
        }
        // Clearing them brings wave 1, which also has four.
        Assert.True(RunUntil(() => MissionManager.CurrentWaveIndex == 1 && Units().Count > 0));
        WaveBase wave = MissionManager.CurrentWave;
        Assert.Equal(4, wave.AliveUnitsNow);
        foreach (UnitBase unit in Units())
        {
            unit.Health = -1;
        }
        // The second group (due after 5 s) comes out at once.
        EngineHost.RunFrames(2);
        // Within 2 frames of clearing the field, 3 of the second group are alive.
        Assert.Equal(3, wave.AliveUnitsNow);
    }

    [Fact]
    public void ZeroHealthIsDeadAndAShotDownHelicopterPaysOnce()
    {
        TestGame.Play(Stage(false, 0));
        GroundUnitBase hummer = Units().First(u => u.UnitType == UnitName.Hummer);
        // Zero health already counts as dead.
        hummer.Health = 0;
        Assert.True(hummer.IsDead);
        var jammer = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Jammer"))).GetComponent<Jammer>();
        // A jammer hit for its full hit points dies.
        jammer.Init();
        jammer.Hit(jammer.MaxHitPoints);
        Assert.True(jammer.Died);

        var helicopter = MissionManager.AddHelicopter(UnitName.Apache, new Vector3(0, 50, 300)).GetComponent<Helicopter>();
        // One frame lets the helicopter start. Its first death pays experience; lowering its
        // health again pays nothing more.
        EngineHost.RunFrames(1);
        int exp = Profile.Current.Experience;
        helicopter.Health = 0;
        int paid = Profile.Current.Experience - exp;
        Assert.True(paid > 0);
        helicopter.Health = -10;
        Assert.Equal(exp + paid, Profile.Current.Experience);
    }

    [Fact]
    public void ADeadUnitIsNotResumedByItsEmpAndAHeldM109MovesWhenReleased()
    {
        TestGame.Play(Stage(false, 0));
        GroundUnitBase hummer = Units().First(u => u.UnitType == UnitName.Hummer);
        var movement = hummer.GetComponent<GroundUnitMovement>();
        // The EMP shell modifier stops movement at once.
        hummer.AffectModifier(ModifierEffect.FShellEmp, 0);
        Assert.False(movement.enabled);
        EngineHost.RunFrames(15);
        // Killed half a second into a second's EMP; its death takes a second more.
        hummer.Health = 0;
        // 15 + 21 = 36 frames, 1.2 s: past the EMP's second but within the death's. The hummer is
        // still active, and its movement must not come back.
        EngineHost.RunFrames(21);
        Assert.True(hummer.gameObject.activeSelf);
        Assert.False(movement.enabled);

        // An M109 held back in its group when its turret falls drives on once released.
        GroundUnitBase m109 = Spawn(UnitName.M109, new Vector3(0, 0, 480));
        // The M109 is deactivated while sector 0's turret falls and reactivated afterwards. It
        // must then move more than 1 in the next 30 frames.
        UnityBehaviour.Active(m109.gameObject, false, true);
        TurretHelper.GetTurretOfSector(0).ThisObjectiveObject.Hit(1e6f);
        UnityBehaviour.Active(m109.gameObject, true, true);
        Vector3 start = m109.Transform.position;
        EngineHost.RunFrames(30);
        Assert.True((m109.Transform.position - start).magnitude > 1f);
    }

    [Fact]
    public void WhenItsTurretFallsAUnitGoesBackToItsRouteAndTakesTheNextSector()
    {
        TestGame.Play(Stage(false, 0));
        GroundUnitBase hummer = Units().First(u => u.UnitType == UnitName.Hummer);
        Assert.True(RunUntil(() => hummer.Objective != null));
        // The objective is dropped at once. The hummer rejoins its route, and the next trigger,
        // Assault1, gives it sector 1's turret.
        TurretHelper.GetTurretOfSector(0).ThisObjectiveObject.Hit(1e6f);
        Assert.Null(hummer.Objective);
        Assert.True(RunUntil(() => hummer.Objective != null));
        Assert.Equal("Assault1", hummer.CurrentTriggerObject.Info.Name);
        Assert.Same(TurretHelper.GetTurretOfSector(1).ThisObjectiveObject, hummer.Target);
    }

    [Fact]
    public void EngineersBuildAJammerThatEngagesTheSector()
    {
        TestGame.Play(Stage(false, 0));
        // Spawned at 430, the engineer gets a crafting objective. Once the jammer engages sector
        // 0, that objective is gone.
        GroundUnitBase engineer = Spawn(UnitName.Engineer, new Vector3(0, 0, 430));
        Assert.True(RunUntil(() => engineer.Objective != null));
        Assert.Equal(GroundUnitObjectiveState.Crafting, engineer.Objective.ObjectiveState);
        Assert.True(RunUntil(() => Jammer.EngagedSectors.Contains(0)));
        // The objective done, the engineer drives on.
        Assert.Null(engineer.Objective);

        // A second jammer for that sector, killed before it is built, leaves the sector engaged.
        var second = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Jammer"))).GetComponent<Jammer>();
        second.Init();
        // A second jammer is started for sector 0 and hit twice for its full hit points; the first
        // jammer keeps the sector engaged.
        second.Craft(engineer, 0);
        second.Hit(second.MaxHitPoints);
        second.Hit(second.MaxHitPoints);
        Assert.Contains(0, Jammer.EngagedSectors);
    }

    [Fact]
    public void AnM109ShellArcsAFifthOfItsSpanHighAndARocketStrikesItsTargetOnce()
    {
        TestGame.Play(Stage(false, 0));
        GroundUnitBase m109 = Spawn(UnitName.M109, new Vector3(20, 0, 430));
        GroundUnitArtilleryProjectile shell = null;
        // Waits up to 1200 frames for the M109 to fire, then records the shell's start, its
        // highest point and its position after 40 frames.
        Assert.True(RunUntil(() => (shell = Object.FindObjectOfType<GroundUnitArtilleryProjectile>()) != null, 1200));
        Vector3 from = shell.Transform.position, last = from;
        float top = from.y;
        for (int i = 0; i < 40; i++, last = shell.Transform.position)
        {
            EngineHost.RunFrames(1);
            top = Mathf.Max(top, shell.Transform.position.y);
        }
        // The apex above the middle of the two ends must be a fifth of the straight span, within
        // 3. For a span of 100 that means 17 to 23.
        Assert.InRange(top - (from.y + last.y) / 2, (last - from).magnitude / 5 - 3, (last - from).magnitude / 5 + 3);

        // The destroyer's rocket takes one rocket's damage off the turret, not one a frame.
        m109.Health = -1;
        Spawn(UnitName.Destroyer, new Vector3(0, 0, 430));
        GroundUnitRocket rocket = null;
        Assert.True(RunUntil(() => (rocket = Object.FindObjectOfType<GroundUnitRocket>()) != null, 1900));
        // Once the rocket is below z 40, 20 frames let it land, and the turret must lose between 2
        // and 10 percent of its hit points.
        Assert.True(RunUntil(() => rocket.Transform.position.z < 40, 120));
        ObjectiveForEnemy turret = TurretHelper.GetTurretOfSector(0).ThisObjectiveObject;
        float health = turret.HitPoints01;
        EngineHost.RunFrames(20);
        Assert.InRange(health - turret.HitPoints01, 0.02f, 0.1f);
    }

    [Fact]
    public void AHelicopterAttacksTheTurretOnItsWayInAndTurnsAwayOverIt()
    {
        TestGame.Play(Stage(false, 0));
        // Spawned off to the side at height 80, the Apache must go to toTarget, then Attack, then
        // toSafe.
        var ai = MissionManager.AddHelicopter(UnitName.Apache, new Vector3(200, 80, 600)).GetComponent<HelicopterAI>();
        Assert.True(RunUntil(() => ai.CurrentState == AttackState.toTarget));
        Assert.True(RunUntil(() => ai.CurrentState != AttackState.toTarget));
        Assert.Equal(AttackState.Attack, ai.CurrentState);
        Assert.True(RunUntil(() => ai.CurrentState == AttackState.toSafe));
    }

    [Fact]
    public void AnM109WithoutTowerOrBarrelTakesItsObjective()
    {
        TestGame.Play(Stage(false, 0));
        GroundUnitBase m109 = Spawn(UnitName.M109, new Vector3(20, 0, 430));
        var weapon = m109.GetComponent<GroundUnitWeapon>();
        // Both LOD transform lists are null; the M109 must still reach its objective with no
        // exception logged.
        weapon.TowerOfWeaponLODTransforms = null;
        weapon.MuzzleOfWeaponLODSTransforms = null;
        Assert.True(RunUntil(() => m109.Objective != null));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ASupportTurretLetsGoOfATargetOutOfReachForOneInReach()
    {
        TestGame.Play(Stage(false, 0), () => Profile.Current.AddSupport(AircraftSupportWeaponType.TurretSupport));
        GameViewCamera.BeginFlyMode();
        EngineHost.RunFrames(90);
        Vector3 point = GameViewCamera.ViewVectorHitGround.point;
        AircraftSelectContainer.Instance.Buttons[(int)AircraftSupportWeaponType.TurretSupport].SendMessage("OnClick");
        SupportWeapon weapon = null;
        Assert.True(RunUntil(() => (weapon = Object.FindObjectOfType<SupportWeapon>()) != null));
        // Two tanks are held still, one 20 away and one 1000 away, and the turret must pick the
        // near one. Swapping them must make it damage the new near one and leave the far one
        // alive.
        GroundUnitBase first = Spawn(UnitName.Abrams, point), second = Spawn(UnitName.Abrams, point);
        first.Transform.position = point + new Vector3(20, 0, 0);
        second.Transform.position = point + new Vector3(1000, 0, 0);
        first.GetComponent<GroundUnitMovement>().SetNavigationAllowed(false);
        second.GetComponent<GroundUnitMovement>().SetNavigationAllowed(false);
        Assert.True(RunUntil(() => weapon.Target == first));

        first.Transform.position = point + new Vector3(1000, 0, 0);
        second.Transform.position = point + new Vector3(20, 0, 0);
        float health = second.Health;
        Assert.True(RunUntil(() => second.Health < health));
        Assert.False(first.IsDead);
    }

    [Fact]
    public void ACarrierDropsSoldiersAtItsZone()
    {
        TestGame.Play(Stage(false, 0));
        // Soldiers are counted first; the LPTV7 at 470 must add three more.
        int soldiers = Units().Count(u => u.UnitType == UnitName.Soldier);
        Spawn(UnitName.LPTV7, new Vector3(0, 0, 470));
        Assert.True(RunUntil(() => Units().Count(u => u.UnitType == UnitName.Soldier) == soldiers + 3));
    }

    [Fact]
    public void ACampaignStageAllowsOnlyItsStrikesAndPaysExperienceButNoMoney()
    {
        // Campaign stage 1 enables Artillery but not Rockets. Clicking Rockets in fly mode keeps
        // targeting.
        TestGame.Play(Stage(true, 1));
        CooldownControl[] buttons = AircraftSelectContainer.Instance.Buttons;
        Assert.True(buttons[(int)AircraftSupportWeaponType.Artillery].EnabledForClick);
        Assert.False(buttons[(int)AircraftSupportWeaponType.Rockets].EnabledForClick);
        GameViewCamera.BeginFlyMode();
        EngineHost.RunFrames(2);
        buttons[(int)AircraftSupportWeaponType.Rockets].SendMessage("OnClick");
        Assert.Equal(GameState.AircraftTargetingMode, GameStateManager.CurrentState);

        int money = Profile.Current.Money, exp = Profile.Current.Experience;
        // A kill on this stage pays experience but no money.
        Units().First().Health = -1;
        Assert.Equal(money, Profile.Current.Money);
        Assert.True(Profile.Current.Experience > exp);
    }

    [Fact]
    public void LosingTheLastSectorFailsTheStageAtOnce()
    {
        TestGame.Play(Stage(false, 0));
        // Destroying only the last sector's turret ends the stage without waiting for the others.
        TurretHelper.GetLoadedTurrets().OrderBy(t => t.Sector).Last().ThisObjectiveObject.Hit(1e6f);
        Assert.Equal(GameState.StageComplete, GameStateManager.CurrentState);
    }

    [Fact]
    public void StarsFollowTheTurretsHealth()
    {
        TestGame.Play(Stage(false, 0));
        // All turrets whole gives 3 stars, a 40 percent hit on each gives 2, and losing sector 0's
        // turret gives 1.
        Assert.Equal(3, ScoreloopHelper.FinishStage());
        foreach (Turret turret in TurretHelper.GetLoadedTurrets())
        {
            turret.ThisObjectiveObject.Hit(turret.ThisObjectiveObject.MaxHp * 0.4f);
        }
        Assert.Equal(2, ScoreloopHelper.FinishStage());
        TurretHelper.GetTurretOfSector(0).ThisObjectiveObject.Hit(1e6f);
        Assert.Equal(1, ScoreloopHelper.FinishStage());
    }
}
