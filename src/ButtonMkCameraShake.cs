using UnityEngine;

/// <summary>
/// Shakes the game camera by amount for time seconds.
/// </summary>
[AddComponentMenu("GuiBehaviour/Debug/ButtonMkCameraShake")]
public class ButtonMkCameraShake : MonoBehaviour
{
	public float amount;
	public float time;
    void OnClick()
    {
        GameViewCamera.MakeCameraShake(amount, time);
    }
}
