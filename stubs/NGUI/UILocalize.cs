// Stand-in for the NGUI 2.x UI package (not NGUI): UILocalize (with the game's Key property).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;
    private string mLanguage;
    private bool mStarted;

    public string Key
    {
        get { return key; }
        set
        {
            key = value;
            Localize();
        }
    }

    private void OnLocalize(Localization loc)
    {
        if (mLanguage != loc.currentLanguage)
        {
            Localize();
        }
    }

    private void OnEnable()
    {
        if (mStarted)
        {
            OnLocalize(Localization.instance);
        }
    }

    private void Start()
    {
        mStarted = true;
        Localize();
    }

    private void Localize()
    {
        Localization loc = Localization.instance;
        UILabel label = GetComponent<UILabel>();
        UISprite sprite = GetComponent<UISprite>();
        if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && label != null)
        {
            key = label.text;
        }
        string val = string.IsNullOrEmpty(key) ? "" : loc.Get(key);
        if (label != null)
        {
            label.text = val;
        }
        else if (sprite != null)
        {
            // Only the name is set; NGUI also makes the sprite pixel-perfect here.
            sprite.spriteName = val;
        }
        mLanguage = loc.currentLanguage;
    }
}
