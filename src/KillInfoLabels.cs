/*
 * Init fills in the labels, places them at the screen point of the kill and makes them visible.
 * Update then moves them along a fixed direction and fades them out until LifeTime ends, when the
 * object turns itself off. It can be reused by calling Init again.
 */
using UnityEngine;

/// <summary>
/// The money and experience a kill pays, floating away from the killed unit on screen and fading.
/// </summary>
public class KillInfoLabels : UnityBehaviour
{
    public UILabel MoneyLabel;
    public UILabel ExpLabel;
    public float LifeTime = 1.5f;
    public float Speed = 60;

    private Vector3 direction;
    private float time;

    public void Init(int money, int exp, Vector2 dir, Vector3 worldPos)
    {
        MoneyLabel.text = "+" + money + "$";
        ExpLabel.text = "+" + exp + " XP";
        direction = dir.normalized;
        time = 0;
        // The world point is turned into screen coordinates in the GUI space. Alpha is reset to 1
        // so that a reused, faded label shows fully again.
        Transform.localPosition = GameViewCamera.ScreenCoords(worldPos);
        SetAlpha(1);
        Active(Transform, true);
    }

    private void SetAlpha(float alpha)
    {
        MoneyLabel.color = new Color(MoneyLabel.color.r, MoneyLabel.color.g, MoneyLabel.color.b, alpha);
        ExpLabel.color = new Color(ExpLabel.color.r, ExpLabel.color.g, ExpLabel.color.b, alpha);
    }

    private void Update()
    {
        time += Time.deltaTime;
        Transform.localPosition += direction * Speed * Time.deltaTime;
        // Alpha falls linearly with time. With LifeTime 1.5, at 0.75 seconds it is 0.5, and it
        // reaches 0 or below in the same frame the label is turned off.
        SetAlpha(1 - time / LifeTime);
        if (time >= LifeTime)
        {
            Active(Transform, false);
        }
    }
}
