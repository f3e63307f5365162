using UnityEngine;

/// <summary>
/// On-screen button back to the main menu: pressed for the one frame after its click.
/// </summary>
public class ButtonBackToMenu : MonoBehaviour
{
    private static int clickFrame = -10;

    public static bool IsPressed
    {
        get { return Time.frameCount == clickFrame + 1; }
    }

    private void OnClick()
    {
        clickFrame = Time.frameCount;
    }

    private void OnDestroy()
    {
        clickFrame = -10;
    }
}
