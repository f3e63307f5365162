/*
 * Spawns and tracks the units, turrets and allies of a level, and runs its stages and waves. It
 * reads routes and level mission data from XML assets and builds respawn points from scene
 * transforms. Almost all state is static, so it outlives any single scene. Its stage path runs
 * LoadStage, then either a scene load, the GameContent signal and Init, or InitStage directly.
 * Then NextWave and InstantiateWave, each wave's end event back into NextWave, and finally
 * StageComplete, or StageFailed when turrets fall. Spawning and wave methods expect Instance to
 * have been set by Awake or Init first.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using ExtensionMethods;
using Navigation;
using UnityEngine;
using System.Xml;
using System.IO;
using System.Text;
using System;


/// <summary>
/// Publishes itself through the static Instance. Reuse queues, routes, turret objectives and stage
/// indexes are static and shared by every caller.
/// </summary>
public class MissionManager : UnityBehaviour
{
    #region Static fields

    /// <summary>
    /// Filled by Init from the children of HelicoptersPositionPrefab, or the world origin when
    /// there are none. Init rebuilds it each time it runs.
    /// </summary>
    private static List<Vector3> HelicoptersRespawnPoints = new List<Vector3>();
    /// <summary>
    /// Filled by Init from EnemyRespawnObject and its children, or the world origin. It is never
    /// empty once Init has run.
    /// </summary>
    private static List<Vector3> GroundUnitRespawnPoints = new List<Vector3>();
    private static List<GameObject> InstantiatedHelicopters = new List<GameObject>();
    private static List<GameObject> InstantiatedGroundUnits = new List<GameObject>();
    private static Queue<Helicopter> HelicopterRespawnQueue = new Queue<Helicopter>();
    /// <summary>
    /// Holds exploded ground units kept for reuse, keyed by unit type. GroundUnitExploded appends
    /// to the list, AddGroundUnit takes entries from index 0, and destroyed units are removed. Each
    /// list therefore behaves as a first-in, first-out queue.
    /// </summary>
    private static Dictionary<UnitName, List<GroundUnitBase>> GroundUnitRespawnQueue = new Dictionary<UnitName, List<GroundUnitBase>>();

    /// <summary>
    /// Allies registered through AllyUnitInit. Each is removed when its OnDestroyed event fires.
    /// </summary>
    private static HashSet<ObjectiveForEnemy> AllyUnits = new HashSet<ObjectiveForEnemy>();

    /// <summary>
    /// Replaced wholesale by ReadXmlRoutes. If parsing throws, it keeps whatever it held before.
    /// </summary>
    private static Dictionary<RouteType, List<Route>> Routes = new Dictionary<RouteType, List<Route>>();
    /// <summary>
    /// Maps turret sector to its objective. It is refetched on every standard wave by
    /// InitTurretObjectives, and entries are removed as turrets are destroyed.
    /// </summary>
    private static Dictionary<int, ObjectiveForEnemy> TurretsObjectives;

    /// <summary>
    /// The level element that matches the current level. Init resets it to null, and it stays null
    /// when no element matches, in which case Init starts no stage.
    /// </summary>
    private static LevelMissionInformation CurrentLevelInfo;
    /// <summary>
    /// Triggers of the current stage per sector: either the stage's own set or the level's global
    /// set, never a merge of both.
    /// </summary>
    private static Dictionary<int, List<TriggerInformation>> LoadeStageTriggers;

    #endregion

    #region Public fields

    public static StageInformation CurrentStageInfo { get; private set; }

    /// <summary>
    /// Only valid while WaveIndex indexes StageWaves. StageComplete sets WaveIndex back to -1, and
    /// a List indexer throws on -1.
    /// </summary>
    public static List<WaveGroup> CurrentWaveInfo
    {
        get { return CurrentStageInfo.StageWaves[WaveIndex]; }
    }

    public static WaveGroup CurrentWaveGroup
    {
        get
        {
            // GroupIndex is reset to 0 on each standard wave, so this is the wave's first group.
            return CurrentWaveInfo[GroupIndex];
        }
    }

    public static int CurrentWaveIndex
    {
        get { return WaveIndex; }
    }

    /// <summary>
    /// Set by InstantiateWave or InstantiateInfiniteWave. It still holds the old wave after a stage
    /// ends.
    /// </summary>
    public static WaveBase CurrentWave { get; private set; }

    public static bool IsCampaign
    {
        get { return isCampaign; }
    }

    /// <summary>
    /// True when StageIndex is the last index of the active list (campaign or survival). For
    /// example, with 3 campaign stages it is true at StageIndex 2. It is false while no level info
    /// is loaded.
    /// </summary>
    public static bool IsLastStage
    {
        get
        {
            if (CurrentLevelInfo != null)
            {
                if (IsCampaign)
                {
                    if (CurrentLevelInfo.CampaignStages.Count - 1 == StageIndex)
                        return true;
                }
                else
                {
                    if (CurrentLevelInfo.SurvivalStages.Count - 1 == StageIndex)
                        return true;
                }
            }

            return false;
        }
    }

    public static int TotalWavesInCurrentStage
    {
        get
        {
            return CurrentStageInfo.StageWaves.Count;
        }
    }

    public static StageInformation NextStageInfo
    {
        get
        {
            if (CurrentStagesInfo != null)
            {
                // Clamping makes the last stage return itself rather than run past the end. With 3
                // stages, StageIndex 2 gives Clamp(3, 0, 2) = 2, and StageIndex -1 gives stage 0.
                int stageIndex = Mathf.Clamp(StageIndex + 1, 0, CurrentStagesInfo.Count - 1);
                return CurrentStagesInfo[stageIndex];
            }
            return null;
        }
    }

    /// <summary>
    /// Returns the live set itself, not a copy, so callers see later additions and removals.
    /// </summary>
    public static HashSet<ObjectiveForEnemy> AliveAllies { get { return AllyUnits; } }

    public static MissionManager Instance { get; private set; }

    #endregion

    /// <summary>
    /// Each child's world position becomes a helicopter spawn point. Only the children are used,
    /// not the root.
    /// </summary>
    public GameObject HelicoptersPositionPrefab;

    /// <summary>
    /// The root's own position and every child's become ground spawn points; a root with 3 children
    /// yields 4 points.
    /// </summary>
    public GameObject EnemyRespawnObject;

    public GameObject EnemyEndpointTarget;

    public TextAsset RoutesAsset;

    public bool DisplayRoute;

    /// <summary>
    /// XML whose root holds level elements. ReadMissionInformation and ReadAllMissionInformation
    /// parse it.
    /// </summary>
    public TextAsset LevelMissionInfoAsset;

    /// <summary>
    /// Set from the stage in LoadStage. It chooses between the campaign and survival stage lists,
    /// and whether money is paid at stage completion.
    /// </summary>
    private static bool isCampaign = false;

    /// <summary>
    /// -1 means no stage has started yet, so the first NextStage call moves to stage 0.
    /// </summary>
    private static int StageIndex = -1;
    /// <summary>
    /// -1 so that the first NextWave increment lands on wave 0. InitStage overwrites it with
    /// startWave - 1.
    /// </summary>
    private static int WaveIndex = -1;
    private static int GroupIndex = 0;

    /// <summary>
    /// A stage held across a scene load. Init starts it after the new scene's GameContent signals,
    /// then clears it.
    /// </summary>
    private static StageInformation DelayLoadStageInfo;

    public static event Action OnStageInited;

    public static event Action OnStageEnd;

    /// <summary>
    /// Raised for each standard or infinite wave start, and for each infinite-wave group launch.
    /// Init drops every subscriber.
    /// </summary>
    public static event Action OnNextWave;

    public static List<StageInformation> CurrentStagesInfo
    {
        get
        {
            // Null without an Instance or without level info, so callers must check before
            // indexing.
            if (Instance != null && CurrentLevelInfo != null)
            {
                if (isCampaign)
                    return CurrentLevelInfo.CampaignStages;
                else
                    return CurrentLevelInfo.SurvivalStages;
            }

            return null;
        }
    }


    /// <summary>
    /// Parent of spawned ground units and of wave objects.
    /// </summary>
    public Transform groundObjectsParent;

    /// <summary>
    /// Its children are destroyed on every stage load before the new sector trigger groups are
    /// placed under it.
    /// </summary>
    public Transform triggersParent;

    /// <summary>
    /// Reward accumulators. InitStage zeroes them, AddBonus grows them, and StageComplete
    /// multiplies them by the stage number.
    /// </summary>
    private static int additionalBonusMoney = 0;
    private static int additionalBonusExp = 0;

    /// <summary>
    /// Runs once for the type, so this subscription lasts for the whole run, across scenes.
    /// </summary>
    static MissionManager()
    {
        InfinityWave.OnNextGroupLaunch += InfinityWave_OnNextGroupLaunch;
    }

    /// <summary>
    /// Picks a random helicopter spawn point. Init always adds at least one, so an empty list means
    /// Init has not run.
    /// </summary>
    public static GameObject AddHelicopter(UnitName name)
    {
        if (HelicoptersRespawnPoints.Count > 0)
        {
            Vector3 pos = GetHelicopterRespawnPoint();
            return AddHelicopter(name, pos);
        }
        
        Debug.LogError("Has no respawn points, even default, are you have misssion manager object in scene, is it active?");
        return null;
    }

    public static GameObject AddHelicopter(UnitName name, Vector3 position)
    {
        // Uses the same model lookup as ground units. Unlike AddGroundUnit, it sets no parent,
        // applies no random offset and does no reuse.
        var helicopter = (GameObject)Instantiate(GroundUnitModelHelper.GetGroundUnitModel(name), position, Quaternion.identity);

        // Tracked so RemoveHelicopter can destroy helicopters oldest first.
        InstantiatedHelicopters.Add(helicopter);

        if (CurrentWave != null)
        {
            CurrentWave.AddNewGroundUnitToWave(helicopter);
        }

        return helicopter;
    }

    public static GameObject AddGroundUnit()
    {
        // Casts a random index in [0, number of UnitName values) to UnitName. It matches a real
        // member only if the enum's values run consecutively from zero.
        return AddGroundUnit((UnitName)UnityEngine.Random.Range(0, Enum.GetValues(typeof(UnitName)).Length), StageRank.Rank1);
    }

    public static GameObject AddGroundUnit(UnitName name, StageRank unitRank)
    {
        // Picks a random ground spawn point, then delegates to the overload that reuses queued
        // units.
        if (GroundUnitRespawnPoints.Count > 0)
        {
            Vector3 pos = GetGroundUnitRespawnPoint();
            return AddGroundUnit(name, pos, unitRank);
        }
        Debug.LogError("Ground Units has no respawn points, even default, are you have mission manager object in scene, is it active?");

        return null;
    }


    //Использовать в случае смерти объекта и запросе нового регулярного юнита
    //Объекты для спавна берутся из очереди для этого юнита, если очереди нет или она пуста - спавнится новый
    public static GameObject AddGroundUnit(UnitName name, Vector3 position, StageRank unitRank)
    {
        
        if (Instance != null)
        {
            
            // Recreates both the reuse map and the instantiated list together if the map has been
            // set to null.
            if (GroundUnitRespawnQueue == null)
            {
                GroundUnitRespawnQueue = new Dictionary<UnitName, List<GroundUnitBase>>();
                InstantiatedGroundUnits = new List<GameObject>();
            }

            bool unitNameEnqueed = GroundUnitRespawnQueue.ContainsKey(name);
                            
            // A new object is instantiated when this type has no reuse list yet or its list is
            // empty. Otherwise the oldest queued unit is reused.
            if (!unitNameEnqueed || (unitNameEnqueed && GroundUnitRespawnQueue[name].Count == 0))
            {
                var groundUnit = (GameObject)Instantiate(GroundUnitModelHelper.GetGroundUnitModel(name), position, Quaternion.identity);

                GroundUnitBase unitScript = groundUnit.GetComponent<GroundUnitBase>();//Получим скрипт 
              
                if (unitScript == null)
                {
                    Debug.LogError("Error: Object \"" + name.ToString() + "\" doesn't have ground unit script attached");
                    return null;
                }

                // Lets a destroyed unit remove itself from the reuse lists, so a dead object is
                // never handed out again.
                unitScript.OnGameObjectDestoyed += GroundUnitObject_OnObjectDestoyed;

                AddUnitToCurrentWave(groundUnit);
              
                unitScript.Init(unitRank);
                // Parented under groundObjectsParent after Init, together with the wave objects.
                groundUnit.transform.parent = Instance.groundObjectsParent;

                // Random.Range with ints excludes its maximum, so X and Z each shift by -10 to 9.
                // A spawn at (100, 0, 50) lands between (90, 0, 40) and (109, 0, 59), with Y
                // unchanged.
                groundUnit.transform.position = position + new Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(-10, 10));

                InstantiatedGroundUnits.Add(groundUnit);

                return groundUnit;
            }
            else//Если очередь для указанных юнитов уже існует и она не пуста
            {
                // Takes the unit that has waited longest since it exploded.
                GroundUnitBase restoredUnit = GroundUnitRespawnQueue[name][0];
                GroundUnitRespawnQueue[name].RemoveAt(0);
                restoredUnit.Transform.position = position + new Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(-10, 10));

                AddUnitToCurrentWave(restoredUnit.gameObject);

                restoredUnit.Init(unitRank);
                // A reused unit keeps its old movement state until this reset.
                restoredUnit.ResetMovement();
                // Cancels any pending activation entry for this transform, such as the one a timed
                // GroundUnitExploded call leaves, before re-enabling the unit.
                if (IsInActivateList(restoredUnit.Transform))
                    CancelActivate(restoredUnit.Transform);

                Active(restoredUnit.Transform, true, true);

                return restoredUnit.gameObject;
            }
        }
        else
        {
            Debug.LogError("Mission Manager Was not initialized, maybe forget add mission manager object to scene?");
        }

       

        return null;
    }

    public static void AllyUnitInit(ObjectiveForEnemy ally)
    {
        // Adds each ally only once. Removing the handler before adding it keeps it from being
        // attached twice.
        if (!AllyUnits.Contains(ally))
        {
            AllyUnits.Add(ally);
            ally.OnDestroyed -= new EventHandler(ally_OnDestroyed);
            ally.OnDestroyed += new EventHandler(ally_OnDestroyed);
        }
    }

    public static void AllyUnitObjectOnDestroy(ObjectiveForEnemy ally)
    {
        // Drops the ally from the live set. After the remove-then-add pair, the handler is
        // attached exactly once.
        AllyUnits.Remove(ally);
        ally.OnDestroyed -= new EventHandler(ally_OnDestroyed);
        ally.OnDestroyed += new EventHandler(ally_OnDestroyed);
    }

    public static void RemoveHelicopter()
    {
        if (InstantiatedHelicopters.Count > 0)
        {
            // Destroys the oldest spawned helicopter; does nothing when none are tracked.
            Destroy(InstantiatedHelicopters[0]);

            InstantiatedHelicopters.RemoveAt(0);
        }
    }

    public static void HelicopterExploded(Helicopter heli, float timeout = 0)
    {
        // A positive timeout deactivates the helicopter after that delay; zero or a negative value
        // deactivates it at once.
        if (timeout > 0)
            Active(heli.gameObject, false, timeout, true);
        else
            Active(heli.gameObject, false, true);

        HelicopterRespawnQueue.Enqueue(heli);
    }

    public static void GroundUnitExploded(GroundUnitBase gu, float timeout = 0)
    {
        // Deactivates the unit, at once or after the timeout, then appends it to its type's reuse
        // list for AddGroundUnit.
        if (timeout > 0)
            Active(gu.gameObject, false, timeout, true);
        else
            Active(gu.gameObject, false, true);
        
        if (GroundUnitRespawnQueue.ContainsKey(gu.UnitType))
        {
            GroundUnitRespawnQueue[gu.UnitType].Add(gu);
        }
        else
        {
            // Creates the per-type list on the first explosion of that type.
            GroundUnitRespawnQueue.Add(gu.UnitType, new List<GroundUnitBase>());
            GroundUnitRespawnQueue[gu.UnitType].Add(gu);
        }
    }

    public static Vector3 GetHelicopterRespawnPoint()
    {
        // The integer maximum is exclusive, so every point is equally likely; an empty list would
        // throw.
        return HelicoptersRespawnPoints[UnityEngine.Random.Range(0, HelicoptersRespawnPoints.Count)];
    }
    public static Vector3 GetGroundUnitRespawnPoint()
    {
        return GroundUnitRespawnPoints[UnityEngine.Random.Range(0, GroundUnitRespawnPoints.Count)];
    }

    public static Route GetRouteOfType(RouteType type)
    {
        // A missing route type is logged and returns null rather than throwing, so callers must
        // handle null.
        if (!Routes.ContainsKey(type))
        {
            Debug.LogError("Error: Can't find route type \"" + type.ToString() + "\". Probably it hasn't been generated");
            return null;
        }

        return Routes[type][UnityEngine.Random.Range(0, Routes[type].Count)];
    }

    public static void NextWave()
    {
        if (Instance != null)
        {
            // An unfinished wave is force-ended before the index moves on.
            if (CurrentWave != null && !CurrentWave.IsEnded)
                CurrentWave.ForceEndWave();

            

            WaveIndex++;

            if (!CurrentStageInfo.isTimekillerStage)
            {
                // Passing the last wave completes the stage instead. With 3 waves, WaveIndex 2
                // becomes 3, so StageComplete runs and OnNextWave is not raised.
                if (WaveIndex >= CurrentStageInfo.StageWaves.Count)
                {
                    StageComplete();

                    return;
                }

                GroupIndex = 0;
                // Turret objectives are refetched for every standard wave, since destroyed turrets
                // were removed from the map.
                InitTurretObjectives();
                InstantiateWave();

            
                // The level comes from GameContent when present, and otherwise from the loaded
                // scene's index.
                Profile.Current.OnNextWave((Level)(GameContent.Instance == null ? Application.loadedLevel : (int)GameContent.Instance.CurrentLevel), StageIndex, WaveIndex, isCampaign);
            }
            else
            {
                // Time-killer stages never check WaveIndex; each call starts a fresh infinite
                // wave.
                InstantiateInfiniteWave();
            }

            if (OnNextWave != null)
                OnNextWave();
        }
        else
        {
            Debug.LogError("Error: MissionManager.NextWave() called without MissionManager initialization. Probably MissionManager object doesn't exist in scene!");
        }
    }

    public static void NextStage()
    {
        if (Instance != null)
        {  
            // Reset here, but when the stage has waves InitStage overwrites it with startWave - 1.
            WaveIndex = 0;
            
            StageIndex++;

            // Wraps around after the last stage. With 4 stages, index 3 becomes 4 and then 0.
            if (StageIndex >= CurrentStagesInfo.Count)
                StageIndex = 0;

            
            InitStage(CurrentStagesInfo[StageIndex]);

        }
        else
        {
            Debug.LogError("Error: MissionManager.NextWave() called without MissionManager initialization. Probably MissionManager object doesn't exist in scene!");
        }
    }

    public static ObjectiveForEnemy GetStaticObjective(int sector)
    {
        // Returns null for a sector without a living turret objective.
        if (TurretsObjectives.Count > 0 && TurretsObjectives.ContainsKey(sector))
            return TurretsObjectives[sector];
    
        return null;
    }

    public static ObjectiveForEnemy GetStaticObjective()
    {
        // Uses the currently selected turret's sector; null when none is selected.
        if (TurretHelper.SelectedTurret != null)
            return GetStaticObjective(TurretHelper.SelectedTurret.Sector);

        return null;
    }

    public static void SectorEngaged(int sector)
    {
        Turret turretObject = TurretHelper.GetTurretOfSector(sector);

        if (turretObject != null)
        {
            // Tells the sector's turret objective that its sector is engaged; unknown sectors are
            // ignored.
            turretObject.ThisObjectiveObject.SectorEngaded();
        }
    }

    public static void InitTurretObjectives()
    {
        TurretsObjectives = TurretHelper.GetTurretsObjectives();

        if (TurretsObjectives != null)
        {
            foreach (var turret in TurretsObjectives.Values)
            {
                if (turret != null)
                {
                    // Removing the handler before adding it prevents double handling, since this
                    // runs on every standard wave.
                    turret.OnDestroyed -= StaticObjectiveOnDestroyed;
                    turret.OnDestroyed += StaticObjectiveOnDestroyed;
                }
            }

            // Selects the highest sector that Jammer has marked as engaged.
            TurretHelper.SelectTurretSector(Jammer.EngagedSectors.Max(), false);
        }
    }

    public static void LoadStage(StageInformation si)
    {
        GameStateManager.ChangeGameState(GameState.StageLoading);

        // isCampaign is set before any loading so that CurrentStagesInfo picks the right list in
        // Init.
        isCampaign = si.isCampaignStage;

        // A stage in another scene loads that scene and is held in DelayLoadStageInfo. The
        // GameContent handler then calls Init, which starts it. A stage in the current scene
        // starts immediately.
        if (Application.loadedLevel != (int)si.StageLevel)
        {
            GameStateManager.ChangeGameState(GameState.LevelStartingLoad);

            Application.LoadLevel(si.StageLevel.ToString());

            DelayLoadStageInfo = si;
            GameContent.OnGameContentInitialized += GameContent_OnGameContentInitialized;
        }
        else
        {
            InitStage(si);
            GameStateManager.ChangeGameState(GameState.WaitingUserForStartLevel);
        }
    }


    private void Awake()
    {
        // In a level, GameContent sets up the turrets and weapons after the scene's objects wake,
        // and Init (with the stage waiting to load, or the time-killer stage) runs on its signal.
        if (GameContent.Instance != null && GameContent.Instance.CurrentLevel != Level.Menu)
        {
            Instance = this;
            // LoadStage may already have attached this handler, so removing it first keeps Init
            // from running twice.
            GameContent.OnGameContentInitialized -= GameContent_OnGameContentInitialized;
            GameContent.OnGameContentInitialized += GameContent_OnGameContentInitialized;
            return;
        }
        // Outside a level, or with no GameContent at all, initialization happens at once.
        Init();
    }

    /// <summary>
    /// Resets level info and spawn points, builds points from the scene, reads routes and mission
    /// info, and registers with GameContent. It then starts either the held stage or a time-killer
    /// stage, but only if level info was found.
    /// </summary>
    private void Init()
    {
        CurrentLevelInfo = null;

        // These lists are replaced, so helicopters from earlier scenes are no longer tracked. The
        // ground reuse map is not reset here.
        InstantiatedHelicopters = new List<GameObject>();
        HelicoptersRespawnPoints = new List<Vector3>();
        GroundUnitRespawnPoints = new List<Vector3>();

        if (AllyUnits == null)
            AllyUnits = new HashSet<ObjectiveForEnemy>();

        if (HelicoptersPositionPrefab != null && HelicoptersPositionPrefab.transform.childCount > 0)
        {
            var heliSpawnPoints = HelicoptersPositionPrefab.transform;

            for (int i = 0; i < heliSpawnPoints.childCount; i++)
            {
                HelicoptersRespawnPoints.Add(heliSpawnPoints.GetChild(i).position);
            }
        }
        else //Если не разместили готовые точки показа, то будем брать начало мировых координат. Просто для того, чтобы не быть голословным, тоже отдаем свои координаты
        {
            HelicoptersRespawnPoints.Add(Vector3.zero);
        }

        if (EnemyRespawnObject != null)
        {
            var enemySpawnPoints = EnemyRespawnObject.transform;
            GroundUnitRespawnPoints.Add(enemySpawnPoints.position);

            for (int i = 0; i < enemySpawnPoints.childCount; i++)
            {
                GroundUnitRespawnPoints.Add(enemySpawnPoints.GetChild(i).position);
            }
        }
        else //Аналогично с основными целями для наземных юнитов
        {
            GroundUnitRespawnPoints.Add(Vector3.zero);
        }

        InitTurretObjectives();

        // Must be set before InitStage below, which logs an error and stops when Instance is null.
        Instance = this;
        // Clears every OnNextWave subscriber, including ones added earlier in this scene.
        OnNextWave = null;

        ReadXmlRoutes();
        ReadMissionInformation();

        GameContent.RegisterManager(Instance);

        if (CurrentLevelInfo != null && DelayLoadStageInfo == null)
        {
            // Without a held stage, the time-killer stage for Level0 starts, whatever the current
            // level is.
            InitStage(WaveAutoGenerator.GetTimeKillerStageInformation(Level.Level0));
        }
        else if (CurrentLevelInfo != null && DelayLoadStageInfo != null)
        {
            InitStage(DelayLoadStageInfo);
            // Cleared so that a later Init does not start the same stage again.
            DelayLoadStageInfo = null;
        }
    }

    private void ReadXmlRoutes()
    {
        if (RoutesAsset == null)
        {
            Debug.LogError("FATAL ERROR NO ROUTES FOR LEVEL");
            return;
        }

        var stream = new MemoryStream(RoutesAsset.bytes);
        var reader = XmlReader.Create(stream);
        
        try
        {
            // The finally block logs success even after the catch has logged an error.
            Routes = Route.Deserialize(reader);
        }
        catch (Exception ex)
        {
            Debug.Log("Error loading " + RoutesAsset.name + ":\n" + ex);
        }
        finally
        {
            Debug.Log("Routes: " + RoutesAsset.name + " successfully loaded!");
        }
    }

    private void ReadMissionInformation()
    {
        if (LevelMissionInfoAsset == null)
        {
            Debug.LogError("FATAL ERROR NO MISSIONS INFO SET");
            return;
        }

        var stream = new MemoryStream(LevelMissionInfoAsset.bytes);
        var reader = XmlReader.Create(stream);

        try
        {
            var xDoc = new XmlDocument();
            
            xDoc.Load(reader);

            XmlNode xRoot = xDoc.DocumentElement;

            // The first level element whose level attribute equals the current level's number
            // wins. A level whose value is 3 matches the attribute "3".
            foreach(XmlElement e in xRoot.ChildNodes)
            {
                if (e.Name == LevelMissionInformation.TagLevel)
                {
                    if (e.GetAttribute(LevelMissionInformation.LevelNameAtt) == ((int)(GameContent.Instance != null ? GameContent.Instance.CurrentLevel : (Level)Application.loadedLevel)).ToString())
                    {
                        CurrentLevelInfo = LevelMissionInformation.Deserialize(e);
                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Error loading " + LevelMissionInfoAsset.name + ":\n" + ex);
        }
        finally
        {
            Debug.Log("Mission info: " + LevelMissionInfoAsset.name + " successfully loaded!");
        }
    }

    private void Update()
    {
        if (GameStateManager.CurrentState == GameState.InGame && Profile.Current.InstalledShield != null)
        {
            // The installed shield is updated only in the InGame state.
            Profile.Current.InstalledShield.Update(Time.deltaTime);
        }
    }

    private static void StageComplete(bool force = false)
    {
        // Back to -1, so CurrentWaveInfo is invalid until the next stage starts.
        WaveIndex = -1;

        AchievementHelper.OnStageComplete();

        if (OnStageEnd != null)
        {
            OnStageEnd();
        }

        // A forced completion raises OnStageEnd but skips rewards, saving and screens.
        if (force)
        {
            return;
        }

        if (GameContent.Instance != null)
        {
            Profile.Current.OnSatgeComplete(GameContent.Instance.CurrentLevel, StageIndex, IsCampaign);
        }
        else
        {
            Debug.LogError("Error: Can't inform profile about stageComplete GameContent.Instance == null");
        }

        var bonuses = CurrentStageInfo.GetBonuses();
        var delta = new List<Bonus>();
        foreach (Bonus bonus in bonuses)
        {
            // A bonus counts only if the achievement check reports it for this stage and the
            // profile does not already hold it, so each is rewarded once per stage index. Its xp
            // and money go into the accumulators and are multiplied below.
            if (AchievementHelper.HasStageBonuses(bonus) && !Profile.Current.HasBonus(StageIndex, bonus))
            {
                delta.Add(bonus);
                Achievement achievement = AchievementHelper.GetBonus(bonus);
                AddBonus(achievement.xp, achievement.sl);
                Profile.Current.AddStageBonus(StageIndex, bonus);
            }
        }

        // Rewards scale with the stage number. Stage index 2 multiplies 50 money and 100 exp into
        // 150 and 300.
        additionalBonusMoney *= (StageIndex + 1);
        additionalBonusExp *= (StageIndex + 1);

        Profile.Current.AddExperience(additionalBonusExp);

        // Only survival pays money. Campaign zeroes it, so the screen also shows 0.
        if (!isCampaign)
        {
            Profile.Current.AddMoney(additionalBonusMoney);
        }
        else
        {
            additionalBonusMoney = 0;
        }

        bool newRank = AchievementHelper.HasNewRank();

        StringBuilder earned = new StringBuilder();
        // The labels, then a semicolon, then the values. For example:
        // "Money_received\nExp_gained\nBonuses_gained;150\n300\n".
        earned.AppendFormat("{0}\n{1}\n{2};", "Money_received", "Exp_gained", "Bonuses_gained");
        earned.AppendFormat("{0}\n{1}\n", additionalBonusMoney, additionalBonusExp);

        AudioManager.StopAudioClip(AudioEvent.Achivement);
        AudioManager.PlayAudioClipMusic(AudioEvent.Victory, false, 1f, false, 0);

        GameStateManager.ChangeGameState(GameState.StageComplete);
        GuiManager.ShowStageCompleteScreen(true, earned.ToString(), delta, bonuses);

        if (newRank)
        {
            GuiManager.ShowAlert(
            "Stage_get_new_rank_label",
            string.Format(Localization.instance.Get("Stage_get_new_rank_text"), Localization.instance.Get("Rank_" + (int)Profile.Current.Rank)),
            new string[] { "OK" },
            null,
            null);
        }
        else
        {
            // GetInt returns 0 for a missing key, so the rating prompt shows until some other code
            // stores a non-zero value.
            var rateUs = PlayerPrefs.GetInt("rateus");
            if (rateUs == 0)
            {
                GuiManager.ShowAlert(
                    null,
                    Localization.instance.Get("Please_rating"),
                    new string[] { "OK", "Cancel" },
                    new Action[] { GameContent.OpenMarket, null },
                    null);
            }
        }

        AchievementHelper.CheckAllLevelsBonuses();
        Scorelooop.PostScore();

        if (!isCampaign)
        {
            int stars = ScoreloopHelper.FinishStage();
            // Survival stages post the star count with StageIndex + 2.
            Scorelooop.PostStageScore(stars, StageIndex + 2);
        }

        if(Profile.Current != null)
        {
            Profile.Current.Save();
        }
    }

    private static void StageFailed()
    {
        AudioManager.StopAudioClip(AudioEvent.Achivement);
        AudioManager.PlayAudioClipMusic(AudioEvent.Defeat, false, 1f, false, 0);

        // Failure reuses the StageComplete state and screen, with the success flag set to false.
        GameStateManager.ChangeGameState(GameState.StageComplete);
        GuiManager.ShowStageCompleteScreen(false, null, null, null);
        Scorelooop.PostScore();

        if (Profile.Current != null)
        {
            Profile.Current.Save();
        }
    }

    private static GameObject InstantiateInfiniteWave()
    {
        // No end handler is attached, so an infinite wave never advances the stage by itself.
        var waveGO = new GameObject("InfinityWave_", typeof(InfinityWave));//Создаём под волну объект

        waveGO.transform.parent = Instance.groundObjectsParent;//делаем дочерним для объекта с имунициального спавна объектов
        waveGO.transform.localPosition = Vector3.zero;

        InfinityWave wave = waveGO.GetComponent<InfinityWave>();//Получим скрипт волны

        if (wave != null)
        {
            CurrentWave = wave;

            CurrentWave.Init();
        }
        else
        {
            Debug.LogError("Error: Instantiated wave has no script attached");
        }

        return waveGO;
    }

    private static GameObject InstantiateWave()
    {
        // Each wave gets a new object named after its index. Earlier wave objects are not
        // destroyed here.
        var waveGO = new GameObject("Wave_" + WaveIndex, typeof(StandartWave));//Создаём под волну объект

        waveGO.transform.parent = Instance.groundObjectsParent;//делаем дочерним для объекта с имунициального спавна объектов
        waveGO.transform.localPosition = Vector3.zero;

        StandartWave wave = waveGO.GetComponent<StandartWave>();//Получим скрипт волны

        if (wave != null)
        {
            // The wave receives its own array of the group references of the current wave.
            wave.Groups = new WaveGroup[CurrentWaveInfo.Count];
            for (int i = 0; i < CurrentWaveInfo.Count; i++)
            {
                wave.Groups[i] = CurrentWaveInfo[i];
            }

            // When this wave ends, NextWave starts the next one or completes the stage.
            wave.OnWaveEnded += CurrentWave_OnWaveEnded;

            CurrentWave = wave;

            CurrentWave.Init();
        }
        else
        {
            Debug.LogError("Error: Instantiated wave has no script attached");
        }
        return waveGO;
    }

    private static void LoadStageTriggers()
    {
        if ((Instance.triggersParent != null))//Если есть родительский объект для триггеров
        {
            for (int i = 0; (i < (Instance.triggersParent.childCount)); i++)//Пройдемся по детям
            {
                // Unity defers Destroy until the end of the frame, so childCount stays stable
                // while this loop runs by index.
                Destroy(Instance.triggersParent.GetChild(i).gameObject);//Удалим
            }
        }

        LoadeStageTriggers = new Dictionary<int, List<TriggerInformation>>();

        // Stage triggers replace the level's global triggers entirely when the stage defines any.
        if (CurrentStageInfo.StageTriggersPerSector == null || CurrentStageInfo.StageTriggersPerSector.Count == 0)
        {
            LoadeStageTriggers = CurrentLevelInfo.GlobalLevelTriggers;
        }
        else
        {
            LoadeStageTriggers = CurrentStageInfo.StageTriggersPerSector;
        }

        InstantiateTriggers(Instance.triggersParent);
    }

    private static void InstantiateTriggers(Transform parent)
    {
        // One group object named "Sector_<key>" per sector, with that sector's triggers created
        // under it.
        foreach (KeyValuePair<int, List<TriggerInformation>> sectorItem in LoadeStageTriggers)
        {
            var obj = new GameObject("Sector_" + sectorItem.Key);
            Transform t = obj.transform;
            t.parent = parent;

            foreach (TriggerInformation trigger in sectorItem.Value)
            {
                trigger.InstantiateMe(t);
            }
        }
    }

    /// <summary>
    /// Same as the private overload, but with a caller-supplied map. The map is only read, never
    /// reassigned.
    /// </summary>
    public static void InstantiateTriggers(Transform parent, ref Dictionary<int, List<TriggerInformation>> Triggers)
    {
        foreach (KeyValuePair<int, List<TriggerInformation>> sectorItem in Triggers)
        {
            var obj = new GameObject("Sector_" + sectorItem.Key);
            Transform t = obj.transform;
            t.parent = parent;

            foreach (TriggerInformation trigger in sectorItem.Value)
            {
                trigger.InstantiateMe(t);
            }
        }
    }

    /// <summary>
    /// Parses every level element in the asset. It returns null without Instance or without an
    /// asset, and a partial list if parsing throws midway.
    /// </summary>
    public static List<LevelMissionInformation> ReadAllMissionInformation()
    {
        List<LevelMissionInformation> levels = null;

        if (Instance != null)
        {
            if (Instance.LevelMissionInfoAsset == null)
            {
                Debug.LogError("FATAL ERROR NO MISSIONS INFO SET");
            }
            else
            {
                levels = new List<LevelMissionInformation>();

                var stream = new MemoryStream(Instance.LevelMissionInfoAsset.bytes);
                var reader = XmlReader.Create(stream);

                try
                {
                    var xDoc = new XmlDocument();

                    xDoc.Load(reader);

                    XmlNode xRoot = xDoc.DocumentElement;

                    foreach (XmlElement e in xRoot.ChildNodes)
                    {
                        if (e.Name == LevelMissionInformation.TagLevel)
                        {
                            levels.Add(LevelMissionInformation.Deserialize(e));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("Error loading " + Instance.LevelMissionInfoAsset.name + ":\n" + ex);
                }
                finally
                {
                    Debug.Log("Mission info: " + Instance.LevelMissionInfoAsset.name + " successfully loaded!");
                }
            }
        }
        else
        {
            Debug.LogError("Error: cant't load mission information cause INstance == null, Try \"ReadMissionInformation(string levelName, string XmlAssetPath)\" Instead");
        }

        return levels;
    }

    /// <summary>
    /// Looks up a level by its name attribute in this manager's asset; returns null when no element
    /// matches.
    /// </summary>
    public static LevelMissionInformation ReadMissionInformation(string levelName)
    {
        LevelMissionInformation levelInfo = null;

        if (Instance != null)
        {
            if (Instance.LevelMissionInfoAsset == null)
            {
                Debug.LogError("FATAL ERROR NO MISSIONS INFO SET");
            }
            else
            {
                var stream = new MemoryStream(Instance.LevelMissionInfoAsset.bytes);
                var reader = XmlReader.Create(stream);

                try
                {
                    var xDoc = new XmlDocument();

                    xDoc.Load(reader);

                    XmlNode xRoot = xDoc.DocumentElement;

                    foreach (XmlElement e in xRoot.ChildNodes)
                    {
                        if (e.Name == LevelMissionInformation.TagLevel && e.GetAttribute(LevelMissionInformation.LevelNameAtt) == levelName)
                        {
                            levelInfo = LevelMissionInformation.Deserialize(e);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("Error loading " + Instance.LevelMissionInfoAsset.name + ":\n" + ex);
                }
                finally
                {
                    Debug.Log("Mission info: " + Instance.LevelMissionInfoAsset.name + " successfully loaded!");
                }
            }
        }
        else
        {
            Debug.LogError("Error: cant't load mission information cause INstance == null, Try \"ReadMissionInformation(string levelName, string XmlAssetPath)\" Instead");
        }

        return levelInfo;
    }

    /// <summary>
    /// Works without Instance by loading the XML from a Resources path. It returns null when the
    /// asset is missing.
    /// </summary>
    public static LevelMissionInformation ReadMissionInformation(string levelName, string XmlAssetPath)
    {
        LevelMissionInformation levelInfo = null;

        var xmlAsset = (TextAsset)Resources.Load(XmlAssetPath);

        if (xmlAsset == null)
        {
            Debug.LogError("Error: Can't load XmlAsset from path \"" + XmlAssetPath + "\"");
            return null;
        }

        var stream = new MemoryStream(xmlAsset.bytes);
        var reader = XmlReader.Create(stream);

        try
        {
            var xDoc = new XmlDocument();

            xDoc.Load(reader);

            XmlNode xRoot = xDoc.DocumentElement;

            foreach (XmlElement e in xRoot.ChildNodes)
            {
                if (e.Name == LevelMissionInformation.TagLevel && e.GetAttribute(LevelMissionInformation.LevelNameAtt) == levelName)
                {
                    levelInfo = LevelMissionInformation.Deserialize(e);
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Error loading " + xmlAsset.name + ":\n" + ex);
        }
        finally
        {
            Debug.Log("Mission info: " + xmlAsset.name + " successfully loaded!");
        }

        return levelInfo;
    }

    private static void InitStage(StageInformation si)
    {
        // The stage info and reward state are set before the Instance check, so they reset even
        // when the check fails.
        CurrentStageInfo = si;

        Jammer.EngagedSectors.Clear();

        ScoreloopHelper.StartStage();

        AchievementHelper.InitStabeBonuses(si.GetBonuses());

        AircraftSupportManager.Reset();

        additionalBonusExp = 0;
        additionalBonusMoney = 0;

        if (Instance == null)
        {
            Debug.LogError("Mission manager instance == null");

            return;
        }

        LoadStageTriggers();

        // Time-killer stages leave StageIndex, the profile, weapons and the shield untouched.
        if (!si.isTimekillerStage)
        {
            StageIndex = si.stageIndex;

            if (isCampaign)
            {
                // A campaign stage replaces the profile's weapons with the stage's list and equips
                // the first one.
                Profile.Current.ClearCampaignWeapons();
                bool loaded = false;
                foreach (var weapon in CurrentStageInfo.StageWeapons)
                {
                    Profile.Current.AddCampaignWeapons(weapon, 0);
                    WeaponManager.ReInitWeapon(weapon);
                    if (!loaded)
                    {
                        WeaponManager.SetWeapon(weapon);
                        loaded = true;
                    }
                }

                foreach (var modifier in CurrentStageInfo.StageModifiers)
                {
                    var p = Modifier.GetDefaultProjectileType(modifier.Key);
                    // Modifiers whose default projectile type is P1 are skipped.
                    if (p != ProjectileType.P1)
                        Profile.Current.AddModifier(p, modifier.Key, modifier.Value, true);
                }
            }

            if (Profile.Current.InstalledShield != null)
            {
                Profile.Current.InstalledShield.Recharge();
            }
            Profile.Current.OnSatgeInit(si.StageLevel, si.stageIndex, IsCampaign);
        }

        TurretHelper.ReInitTurrets();
        TurretHelper.SelectTurretSector(0, true);

        if (CurrentStageInfo.StageWaves.Count > 0)
        {
            // One below startWave because NextWave increments first. startWave 0 gives -1, which
            // becomes wave 0.
            WaveIndex = si.startWave - 1;

            NextWave();
        }
        else
        {
            // A stage without waves force-ends any running wave and only logs a warning.
            if (CurrentWave != null && !CurrentWave.IsEnded)
                CurrentWave.ForceEndWave();


            Debug.LogWarning("Warning: " + (IsCampaign ? "Campaign " : "Survival ") + " stage \"" + CurrentStageInfo.stageIndex + "\" has no waves");
        }

        // Raised last, after the first wave has started, and even when the stage has no waves.
        if (OnStageInited != null)
            OnStageInited();
    }

    private static void CurrentWave_OnWaveEnded(object sender, EventArgs e)
    {
        NextWave();
    }

    private static void StaticObjectiveOnDestroyed(object sender, EventArgs e)
    {
        ObjectiveForEnemy staticObj = (ObjectiveForEnemy)sender;

        // A negative sector marks an objective that is not a turret.
        int sector = staticObj.TurretSector;

        if (sector < 0)
        {
            Debug.LogError("Error: Object \"" + staticObj.name + "\" marked as static objective. But it's not turret!");
            return;
        }

        if (TurretsObjectives.ContainsKey(sector))
        {
            TurretsObjectives.Remove(sector);

            // The stage fails when no turrets remain, when the stage's death sector falls, or when
            // the last loaded turret falls. With 4 turrets, losing sector 3 fails (3 + 1 >= 4),
            // while losing sector 1 moves to the next sector.
            if (TurretsObjectives.Count == 0 || sector == CurrentStageInfo.DeathSector || (sector + 1) >= TurretHelper.LoadedTurretsCount)
            {
                StageFailed();
            }
            else
            {
                TurretHelper.SelectNextSectorTurret(sector);
            }
        }
        else
        {
            // A second destroy event for the same turret finds no entry and only warns.
            Debug.LogWarning("Warning: Multiple time called StaticObjectiveOnDestroyed() Already proceesd. Current objet \"" + staticObj.name + "\"");
        }
    }

    private static void GameContent_OnGameContentInitialized(object sender, EventArgs e)
    {
        // Detaches itself first, so each subscription fires for a single load.
        GameContent.OnGameContentInitialized -= GameContent_OnGameContentInitialized;

        if (Instance != null)
        {
            // Init runs here after the scene load, which builds the spawn points and level info
            // before the stage starts (the one waiting to load, or the time-killer stage).
            Instance.Init();
            // Init has already consumed and cleared the held stage; this repeats the clear.
            DelayLoadStageInfo = null;
        }
    }

    private static void GroundUnitObject_OnObjectDestoyed(UnitBase sender)
    {
        // Detaches so that this handler runs once per unit.
        sender.OnGameObjectDestoyed -= GroundUnitObject_OnObjectDestoyed;

        if (sender is GroundUnitBase && GroundUnitRespawnQueue.ContainsKey(sender.UnitType))
        {
            // Drops the dead unit from its type's reuse list, so AddGroundUnit cannot hand it out.
            GroundUnitRespawnQueue[sender.UnitType].Remove((GroundUnitBase)sender);
        }
    }

    private static void ally_OnDestroyed(object sender, EventArgs e)
    {
        ObjectiveForEnemy ally = (ObjectiveForEnemy)sender;
        // Detaches and forgets the ally when it is destroyed.
        ally.OnDestroyed -= new EventHandler(ally_OnDestroyed);

        AllyUnits.Remove(ally);
    }

    private static void InfinityWave_OnNextGroupLaunch()
    {
        // Each infinite-wave group launch is reported to listeners as a new wave.
        if (OnNextWave != null)
        {
            OnNextWave();
        }
    }

    #region Static Modifier

    public static void AddBonus(int expBonus, int moneyBonus)
    {
        // Accumulates until StageComplete multiplies the totals by the stage number. InitStage
        // resets them.
        additionalBonusExp += expBonus;
        additionalBonusMoney += moneyBonus;
    }

    /// <summary>
    /// Add unit to current wave
    /// </summary>
    public static void AddUnitToCurrentWave(GameObject unit)
    {
        // Without a wave, the unit stays spawned but no wave tracks it; only an error is logged.
        if (CurrentWave != null)
        {
            CurrentWave.AddNewGroundUnitToWave(unit);
        }
        else
        {
            Debug.LogError("Error: can't add ground unit \"" + unit.name + "\" to wave, cause wave == null");
        }
    }

    #endregion
}
