/*
 * Shows every object in wigets while the game is paused and hides them in any other state. The
 * handler is hooked to GameStateManager's state-change event in Start and unhooked in OnDestroy,
 * so a destroyed panel is no longer called.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/EscapePanel")]
public class EscapePanel : UnityBehaviour
{
    public GameObject[] wigets;


    void Start()
    {
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
    }

    void GameStateManager_OnGameStateChanged()
    {
        if (GameStateManager.CurrentState == GameState.OnPause)
        {
            foreach (var item in wigets)
            {
                Active(item, true);
            }
        } 
        else
        {
            foreach(var item in wigets)
            {
                Active(item, false);
            }
        }
    }

    void OnDestroy()
    {
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
    }
}
