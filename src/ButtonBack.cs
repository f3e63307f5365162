using UnityEngine;

/// <summary>
/// On-screen Back button: pressed for the one frame after its click, like the Escape key.
/// </summary>
public class ButtonBack : MonoBehaviour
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
