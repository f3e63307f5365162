/*
 * Pulses the texture's alpha while the selected turret is low on health, and hides this object
 * once that turret's HitPoints01 exceeds 0.2.
 */
using UnityEngine;

/// <summary>
/// Спрайт мертвой опасности для турели.
/// </summary>
[AddComponentMenu("GuiBehaviour/GamePlay/NearDeathSprite")]
public class NearDeathSprite : UnityBehaviour
{
    public UITexture texture;

    public Color color;

    private int sign = -1;

    private void Update()
    {
        // Alpha moves one unit per second and flips direction above 0.7 or below 0, overshooting
        // each bound by at most one frame's step.
        this.color.a += this.sign * Time.deltaTime;
        if (this.color.a > 0.7)
        {
            this.sign = -1;
        }
        else if (this.color.a < 0f)
        {
            this.sign = 1;
        }

        this.texture.color = this.color;

        if (TurretHelper.SelectedTurret.ThisObjectiveObject.HitPoints01 > 0.2f)
        {
            Active(this.Transform, false, true);
        }
    }
}
