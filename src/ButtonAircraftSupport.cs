using UnityEngine;

/// <summary>
/// HUD button that opens the support strike targeting mode.
/// </summary>
[AddComponentMenu("GuiBehaviour/ButtonAircraftSupport")]
public class ButtonAircraftSupport : MonoBehaviour
{
    void OnClick()
    {
        GameViewCamera.BeginFlyMode();
    }
}
