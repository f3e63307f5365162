using UnityEngine;

/// <summary>
/// The camera that draws the turret and its weapon over the view. It zooms with the main camera
/// down to MinFov only, so the gun never fills the screen, and is off while the scope is up.
/// </summary>
public class TurretCamera : UnityBehaviour
{
    public float MinFov = 40;

    private static TurretCamera instance;

    public static void SetFov()
    {
        if (instance != null && GameViewCamera.Camera != null)
        {
            instance.camera.fov = Mathf.Max(GameViewCamera.Camera.fov, instance.MinFov);
        }
    }

    public static void ViewWeapon(bool view)
    {
        if (instance != null)
        {
            instance.camera.enabled = view;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        SetFov();
    }
}
