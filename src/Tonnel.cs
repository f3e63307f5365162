using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The passage from one turret to another: the camera leaves the turret, travels to the target's
/// camera point and is attached there when the camera ends the switch. Meanwhile the player can
/// neither fire nor zoom.
/// </summary>
public static class Tonnel
{
    public static float TravelTime = 5f;
    public static float FadeTime = 0.5f;

    private static Transform target;
    private static int travelId;

    /// <summary>
    /// A tunnel whose target went with its level leads nowhere: the switch is over.
    /// </summary>
    public static bool IsInTonnel
    {
        get { return target != null; }
    }

    public static void SwitchTurrets(Transform target)
    {
        InputManager.CurrentZoomState = ZoomState.None;
        // The engage warning was for the turret the player leaves.
        WarningEngage.Clear();
        Tonnel.target = target;

        // The camera may sit under a turret that has just been destroyed and switched off.
        Transform cam = GameViewCamera.MainCameraTransform;
        cam.parent = null;
        UnityBehaviour.Active(cam, true);
        GuiManager.FadeIn(FadeTime, Color.black, 0, 1, true);
        GameContent.Instance.StartCoroutine(Travel(++travelId));
    }

    public static void EndSwitchTurrets(Action onDone)
    {
        if (target != null)
        {
            GameViewCamera.AttachToObject(target);
        }
        target = null;
        travelId++;
        if (onDone != null)
        {
            onDone();
        }
    }

    private static IEnumerator Travel(int id)
    {
        float elapsed = 0;
        while (id == travelId && target != null)
        {
            Transform cam = GameViewCamera.MainCameraTransform;
            float left = TravelTime - elapsed;
            float step = left > Time.deltaTime ? Time.deltaTime / left : 1;
            elapsed += Time.deltaTime;
            cam.position = Vector3.Lerp(cam.position, target.position, step);
            cam.rotation = Quaternion.Slerp(cam.rotation, target.rotation, step);
            yield return null;
        }
    }
}
