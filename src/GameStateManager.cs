using System;

/// <summary>
/// The game's one state; every change is announced to the listeners.
/// </summary>
public static class GameStateManager
{
    public static event Action OnGameStateChanged;

    public static GameState CurrentState { get; private set; }

    public static void ChangeGameState(GameState state)
    {
        CurrentState = state;
        if (OnGameStateChanged != null)
        {
            OnGameStateChanged();
        }
    }
}
