/*
 * Applies an EMP for Info.Duration seconds. Init tells the current wave, the first Update turns
 * the GUI effect and the global EMP shader keyword on, and Update deactivates the object once the
 * timer passes Info.Duration.
 */
using UnityEngine;
using Assets.Scripts.Audio;

public class AircraftWeaponEMP : AircraftSupportWeapon
{
    private float time;
    private bool show;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        base.Init(owner, from, direction, speed, damage);
        if (MissionManager.CurrentWave != null)
        {
            MissionManager.CurrentWave.AffectEMP(Info.Duration);
        }
        time = 0;
        show = false;

    }

    protected override void Update()
    {
        if (!show)
            ShowEMPEffect();
        time += Time.deltaTime;
        if (time > Info.Duration)
        {
            Transform.Active(false, true);
            Shader.DisableKeyword("EMP_EFF_ON");
            Shader.EnableKeyword("EMP_EFF_OFF");
        }
    }

    private void ShowEMPEffect()
    {
        GuiManager.ShowEmpEffect(true);
        show = true;
        AudioManager.PlayAudioClipMulti(AudioEvent.EMP);
        Shader.EnableKeyword("EMP_EFF_ON");
        Shader.DisableKeyword("EMP_EFF_OFF");
    }

    /// <summary>
    /// Shader keywords are global, so they are restored here too in case the object is destroyed
    /// before the timer ends.
    /// </summary>
    void OnDestroy()
    {
        Shader.DisableKeyword("EMP_EFF_ON");
        Shader.EnableKeyword("EMP_EFF_OFF");
    }
}
