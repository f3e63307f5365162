// Stand-in for the NGUI 2.x UI package (not NGUI): UIFilledSprite.
using UnityEngine;

public class UIFilledSprite : UISprite
{
    private float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
