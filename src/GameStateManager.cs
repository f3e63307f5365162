using System;
using UnityEngine;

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
        // The world stands still while the game is paused.
        Time.timeScale = state == GameState.OnPause ? 0f : 1f;
        if (OnGameStateChanged != null)
        {
            OnGameStateChanged();
        }
    }
}
