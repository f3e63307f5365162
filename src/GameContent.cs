using System;
using UnityEngine;

/// <summary>
/// The start object of scene 0, kept across level loads. It loads the profiles, starts the
/// services, and after each level load sets up the level and announces it.
/// </summary>
[AddComponentMenu("Game/GameContent")]
public class GameContent : UnityBehaviour
{
    /// <summary>
    /// The store page of the game (rate us, download a valid copy).
    /// </summary>
    public static string MarketUrl = "http://store.example/turret-defence";

    /// <summary>
    /// Projectiles leaving this box are out of the world.
    /// </summary>
    public static Bounds WorldBounds = new Bounds(Vector3.zero, new Vector3(4000f, 2000f, 4000f));

    public static GameContent Instance { get; private set; }

    /// <summary>
    /// Raised after a level scene has loaded and its managers have registered.
    /// </summary>
    public static event EventHandler OnGameContentInitialized;

    /// <summary>
    /// The level of the scene that is loaded, already while that scene's objects wake.
    /// </summary>
    public Level CurrentLevel { get { return (Level)Application.loadedLevel; } }

    private bool firstRun;

    public static void RegisterManager(UnityBehaviour manager)
    {
        Debug.Log("Manager registered: " + manager.GetType().Name);
    }

    public static void ExitGame()
    {
        Application.Quit();
    }

    public static void DownloadNExit()
    {
        Application.OpenURL(MarketUrl);
        ExitGame();
    }

    /// <summary>
    /// Opens the store page; the rate-us prompt is not asked again.
    /// </summary>
    public static void OpenMarket()
    {
        PlayerPrefs.SetInt("rateus", 1);
        PlayerPrefs.Save();
        Application.OpenURL(MarketUrl);
    }

    /// <summary>
    /// How far a ray from pos along dir runs before it leaves the world.
    /// </summary>
    public static float GetDistanceToEndOfMap(Vector3 pos, Vector3 dir)
    {
        dir = dir.normalized;
        float distance = float.MaxValue;
        for (int i = 0; i < 3; i++)
        {
            if (dir[i] != 0f)
            {
                distance = Mathf.Min(distance, ((dir[i] > 0f ? WorldBounds.max[i] : WorldBounds.min[i]) - pos[i]) / dir[i]);
            }
        }
        return Mathf.Max(distance, 0f);
    }

    public static bool IsOutOfWorld(Vector3 pos)
    {
        return !WorldBounds.Contains(pos);
    }

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        firstRun = !ProfileManager.Load();
        Analytics.Init();
    }

    void Start()
    {
        if (Instance != this)
        {
            return;
        }
        if (!ValidationManager.IsValidApk)
        {
            GuiManager.ShowNotValidApkRun();
        }
        LevelLoaded(Application.loadedLevel);
        if (firstRun)
        {
            GuiManager.ShowGUIScreen(GUIScreen.FirstRunScreen);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (Instance == this)
        {
            LevelLoaded(level);
        }
    }

    /// <summary>
    /// The menu opens in scene 0. In a level the turrets and weapons are set up before the
    /// level is announced, and then the player is awaited.
    /// </summary>
    private void LevelLoaded(int level)
    {
        GameStateManager.ChangeGameState(GameState.LoadingLevelInProgress);
        if ((Level)level == Level.Menu)
        {
            GameStateManager.ChangeGameState(GameState.Menu);
            AudioManager.PlayAudioClipMusic(Assets.Scripts.Audio.AudioEvent.Menu, true);
            return;
        }
        AudioManager.PlayAudioClipMusic(Assets.Scripts.Audio.AudioEvent.Background, true);
        WeaponManager.PreLoadWeapons();
        WeaponManager.InitAllWeapons();
        TurretHelper.Initialize(GameObject.Find("places").transform);
        PerformanceTester.InitiateTest();
        if (OnGameContentInitialized != null)
        {
            OnGameContentInitialized(this, EventArgs.Empty);
        }
        GameStateManager.ChangeGameState(GameState.WaitingUserForStartLevel);
    }

    void OnApplicationQuit()
    {
        if (Instance == this)
        {
            ProfileManager.Save();
            Analytics.Stop();
        }
    }
}
