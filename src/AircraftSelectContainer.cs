using UnityEngine;

/// <summary>
/// The support strike panel of the targeting mode: one cooldown button per strike, and the pan of
/// the targeting camera.
/// </summary>
public class AircraftSelectContainer : UnityBehaviour
{
    public static AircraftSelectContainer Instance { get; private set; }

    public CooldownControl[] Buttons;

    /// <summary>
    /// Camera pan speed, units per second at full input.
    /// </summary>
    public float MoveSpeed = 200f;

    public static float GetCameraMoveVertical()
    {
        return Instance == null ? 0f : InputManager.GetCameraMoveVertical() * Instance.MoveSpeed * Time.deltaTime;
    }

    public static float GetCameraMoveHorizontal()
    {
        return Instance == null ? 0f : InputManager.GetCameraMoveHorizontal() * Instance.MoveSpeed * Time.deltaTime;
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Sent by a strike button's UIButtonMessage.
    /// </summary>
    private void OnSupportClick(GameObject button)
    {
        AircraftSupportManager.Launch(button.GetComponent<CooldownControl>());
    }
}
