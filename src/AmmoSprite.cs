using UnityEngine;

/// <summary>
/// HUD icon of the ammo that the current weapon fires: plain or with its modifier.
/// </summary>
public class AmmoSprite : UnityBehaviour
{
    public UISprite sprite;

    private static AmmoSprite instance;

    public static void SetCurrentModifierIcon()
    {
        if (instance != null && Profile.Current != null)
        {
            instance.sprite.spriteName = Modifier.GetCurrentModifierSpriteName();
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        SetCurrentModifierIcon();
    }
}
