using UnityEngine;

/// <summary>
/// Click handler is empty, so amount and time are unused here.
/// </summary>
[AddComponentMenu("GuiBehaviour/Debug/ButtonMkCameraShake")]
public class ButtonMkCameraShake : MonoBehaviour
{
	public float amount;
	public float time;
    void OnClick()
    {
    }
}
