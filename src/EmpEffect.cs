using UnityEngine;

/// <summary>
/// Full-screen colour overlay: the flash of an EMP strike, and the fades that GuiManager.FadeIn asks
/// for. The alpha runs from its start towards 0 or 1 over the duration and back when in-out.
/// </summary>
public class EmpEffect : UnityBehaviour
{
    public UITexture texture;
    public float EmpDuration = 1.5f;
    public Color EmpColor = Color.white;

    private Color color;
    private float duration;
    private int sign;
    private bool inOut;

    public void Init()
    {
        Show(EmpDuration, EmpColor, 1, -1, false);
    }

    public void Hide()
    {
        Active(Transform, false);
    }

    public void Show(float duration, Color color, float startAlpha, int alphaSign, bool inOut)
    {
        this.color = color;
        this.color.a = startAlpha;
        this.duration = duration;
        sign = alphaSign;
        this.inOut = inOut;
        texture.color = this.color;
        Active(Transform, true);
    }

    private void Update()
    {
        color.a += sign * Time.deltaTime / duration;
        if (color.a < 0 || color.a > 1)
        {
            color.a = Mathf.Clamp01(color.a);
            if (inOut)
            {
                sign = -sign;
                inOut = false;
            }
            else if (color.a == 0)
            {
                Hide();
            }
        }
        texture.color = color;
    }
}
