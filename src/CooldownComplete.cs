using UnityEngine;

/// <summary>
/// Tells for ShowTime seconds that a support strike is ready again, with the strike's icon.
/// </summary>
public class CooldownComplete : UnityBehaviour
{
    public UISprite icon;
    public float ShowTime = 2;

    private float time;

    public void Show(string spriteName)
    {
        icon.spriteName = spriteName;
        time = 0;
        Active(Transform, true);
    }

    public void Hide()
    {
        Active(Transform, false);
    }

    private void Update()
    {
        time += Time.deltaTime;
        if (time >= ShowTime)
        {
            Hide();
        }
    }
}
