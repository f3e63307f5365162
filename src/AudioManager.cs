/*
 * Central audio entry point that sends every sound request to one of three static sub-managers:
 * positional world sounds, non-positional effect sounds and music. Volumes set here are stored in
 * static fields and pushed into the matching sub-managers. Each frame, Update runs fade processing
 * and then clears finished tracks on all three sub-managers. Awake runs Init, which keeps a single
 * persistent instance. That instance polls unit distances every few seconds and clears all
 * sub-managers when a level starts loading.
 */
using Assets.Scripts.Audio;
using UnityEngine;

public class AudioManager : UnityBehaviour
{
    private static float effectVol = 1f;
    private static float musicVol = 1f;

    public static AudioManager Instance { get; private set; }

    /// <summary>
    /// Sound volume for all units
    /// </summary>
    public static float EffectVolume
    {
        get { return effectVol; }
        // Setting this writes the same value to both the positional and the camera sub-managers,
        // so world sounds and local effects always share one level.
        set
        {
            effectVol = value;
            PositionAudioManager.Volume = effectVol;
            CameraAudioManager.Volume = effectVol;
        }
    }

    /// <summary>
    /// Music volume for menu and other sounds
    /// </summary>
    public static float MusicVolume
    {
        get { return musicVol; }
        // Only the music sub-manager receives this value, so music can be turned down without
        // touching effects.
        set
        {
            musicVol = value;
            MusicAudioManager.Volume = musicVol;
        }
    }

    /// <summary>
    /// These three sub-managers are static and created once per run; Clear and Stop calls reach all
    /// of them through the methods below.
    /// </summary>
    public static PositionAudioManager PositionAudioManager = new PositionAudioManager(); // Sound related with in-game world
    public static CameraAudioManager CameraAudioManager = new CameraAudioManager(); // Sound not related with in-game world, not moveable in 3d space
    public static CameraAudioManager MusicAudioManager = new CameraAudioManager(); // Menu music, village theme, credits...

    #region Clear on new game
    /// <summary>
    /// Empties all three sub-managers; GameStateManager_OnGameStateChanged calls this when a level
    /// begins loading.
    /// </summary>
    public static void Clear()
    {
        CameraAudioManager.Clear();
        PositionAudioManager.Clear();
        MusicAudioManager.Clear();
    }
    #endregion

    #region Simple control methods
    /// <summary>
    /// Play sound, which has no associated object position (local sounds)
    /// </summary>
    public static void PlayAudioClip(AudioEvent audioEvent, bool looped = false, float times = 1, bool needToFade = false, int priority = 128)
    {
        // Forwards to the camera sub-manager, so the sound has no world position.
        CameraAudioManager.PlayAudioClip(audioEvent, looped, times, needToFade, priority);
    }

    public static void PlayAudioClipMulti(AudioEvent audioEvent, bool looped = false, float times = 1, bool needToFade = false, int priority = 128)
    {
        CameraAudioManager.PlayAudioClipMulti(audioEvent, looped, times, needToFade, priority);
    }

    /// <summary>
    /// Play sound, which has an associated position (world sounds)
    /// </summary>
    public static void PlayAudioClipAtPosition(AudioEvent audioEvent, Vector3 position, float maxDistance = 500, bool looped = false, int priority = 128)
    {
        PositionAudioManager.PlayAudioClip(audioEvent, position, maxDistance, looped, priority);
    }

    public static void PlayAudioClipMusic(AudioEvent audioEvent, bool looped = false, float times = 1, bool needToFade = false, int priority = 128)
    {
        MusicAudioManager.PlayAudioClipMusic(audioEvent, looped, times, needToFade, priority);
    }

    /// <summary>
    /// The event is stopped in all three sub-managers, because the caller does not say which one
    /// played it.
    /// </summary>
    public static void StopAudioClip(AudioEvent audioEvent)
    {
        CameraAudioManager.StopAudioClip(audioEvent);
        PositionAudioManager.StopAudioClip(audioEvent);
        MusicAudioManager.StopAudioClip(audioEvent);
    }

    /// <summary>
    /// Only the camera and positional sub-managers are stopped here, so music that is playing keeps
    /// going.
    /// </summary>
    public static void StopAllAudioClip()
    {
        CameraAudioManager.StopAllAudioClip();
        PositionAudioManager.StopAllAudioClip();
    }

    public static void PauseAudioClip(AudioEvent audioEvent)
    {
        CameraAudioManager.PauseAudioClip(audioEvent);
        PositionAudioManager.PauseAudioClip(audioEvent);
        MusicAudioManager.PauseAudioClip(audioEvent);
    }

    #endregion

    /// <summary>
    /// Chooses a hit sound from the damage band. For example, 20 damage fails the &lt;4 and &lt;15
    /// tests and passes &lt;35, so HitBullet2 plays. Damage of 85 or more matches no branch and
    /// plays nothing. Every branch uses priority 10.
    /// </summary>
    public static void PlayHitEvent(float damage)
    {
        if (damage < 4f)
        {
            PlayAudioClipMulti(AudioEvent.HitBullet0, false, 1, false, 10);
        }
        else if (damage < 15f)
        {
            PlayAudioClipMulti(AudioEvent.HitBullet4, false, 1, false, 10);
        }
        else if (damage < 35f)
        {
            PlayAudioClipMulti(AudioEvent.HitBullet2, false, 1, false, 10);
        }
        else if (damage < 65f)
        {
            PlayAudioClipMulti(AudioEvent.HitBullet3, false, 1, false, 10);
        }
        else if (damage < 85f)
        {
            PlayAudioClipMulti(AudioEvent.HitBullet1, false, 1, false, 10);
        }
    }

    protected void Awake()
    {
        Init();
    }

    /// <summary>
    /// Fading runs before deactivation on each sub-manager, so a track that finishes fading can be
    /// cleared in the same frame.
    /// </summary>
    protected void Update()
    {
        PositionAudioManager.FadeAwayProcessing();
        PositionAudioManager.DeactivateFinishedTracks();

        CameraAudioManager.FadeAwayProcessing();
        CameraAudioManager.DeactivateFinishedTracks();

        MusicAudioManager.FadeAwayProcessing();
        MusicAudioManager.DeactivateFinishedTracks();
    }

    #region Init
    /// <summary>
    /// Any later copy destroys its own GameObject and returns early. That keeps Instance pointing
    /// at the first manager, which survives scene loads.
    /// </summary>
    private void Init(bool force = false)
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        if (Instance != null && force == true)
        {
            Destroy(Instance.gameObject);
        }

        AudioSrc.Init();

        DontDestroyOnLoad(gameObject);

        Instance = this;
        // UpdateNearestUnitSounds first runs after 1 second and then every 4 seconds until
        // OnDestroy cancels it.
        Instance.InvokeRepeating("UpdateNearestUnitSounds", 1, 4);
        GameContent.RegisterManager(Instance);

        // Removing the handler before adding it leaves exactly one subscription, even if Init runs
        // again on the same instance.
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
    }
    #endregion

    #region Auxilury calculation
    private void OnDestroy()
    {
        // Both the repeating invoke and the static event subscription must be released here, or
        // the event would keep a reference to a destroyed manager.
        CancelInvoke("UpdateNearestUnitSounds");
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
    }

    private void UpdateNearestUnitSounds()
    {
        UnitAudio.CheckDistance();
    }

    /// <summary>
    /// Entering gameplay triggers an immediate distance check instead of waiting for the next timer
    /// tick. Entering level loading clears every sub-manager.
    /// </summary>
    private void GameStateManager_OnGameStateChanged()
    {
        if (GameStateManager.CurrentState == GameState.InGame)
        {
            UpdateNearestUnitSounds();
        }
        else if (GameStateManager.CurrentState == GameState.LoadingLevelInProgress)
        {
            Clear();
        }
    }
    #endregion
}
