/// <summary>
/// The states a game session passes through, from menu and loading to play, pause and stage
/// completion.
/// </summary>
public enum GameState
{
    Menu,
    LevelStartingLoad,
    StageLoading,
    LoadingLevelInProgress,
    WaitingUserForStartLevel,
    InGame,
    OnPause,
    SwitchingWeapons,
    AircraftTargetingMode,
    StageComplete,
    UnknownState,
}
