using UnityEngine;

/// <summary>
/// HUD button that opens the weapon switch screen.
/// </summary>
[AddComponentMenu("GuiBehaviour/ButtonSwitchWeapons")]
public class ButtonSwitchWeapons : MonoBehaviour
{
    void OnClick()
    {
        GameStateManager.ChangeGameState(GameState.SwitchingWeapons);
    }
}
