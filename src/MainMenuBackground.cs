/*
 * Destroys the main-menu background on the first state change that leaves Menu. Init removes the
 * handler before adding it, so repeated calls register it only once.
 */
using UnityEngine;

[AddComponentMenu("Gui/Background/Main menu ")]
public class MainMenuBackground : UnityBehaviour
{
    public void Init()
    {
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
    }

    void GameStateManager_OnGameStateChanged()
    {
        if (GameStateManager.CurrentState != GameState.Menu)
        {
            GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
            Destroy(gameObject);
        }
    }
}
