using UnityEngine;

/// <summary>
/// On-screen fire button of the touch controls: pressed while a finger holds it.
/// </summary>
public class ButtonFire : MonoBehaviour
{
    public static bool isPressed;

    private void OnPress(bool isDown)
    {
        isPressed = isDown;
    }

    private void OnDisable()
    {
        isPressed = false;
    }
}
