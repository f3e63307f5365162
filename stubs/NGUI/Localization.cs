// Stand-in for the NGUI 2.x UI package (not NGUI): Localization.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    private static Localization mInstance;

    private string mLanguage;
    private Dictionary<string, string> mDictionary = new Dictionary<string, string>();

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = (Localization)FindObjectOfType(typeof(Localization));
                if (mInstance == null)
                {
                    GameObject go = new GameObject("_Localization");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    public string currentLanguage
    {
        get { return mLanguage; }
        set
        {
            if (mLanguage == value)
            {
                return;
            }
            mLanguage = value;
            mDictionary.Clear();
            TextAsset asset = Resources.Load("Localization/" + value, typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    string[] split = line.Split(new[] { '=' }, 2);
                    if (split.Length == 2 && !line.StartsWith("//"))
                    {
                        mDictionary[split[0].Trim()] = split[1].Trim().Replace("\\n", "\n");
                    }
                }
            }
            foreach (UILocalize loc in FindObjectsOfType(typeof(UILocalize)))
            {
                loc.SendMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
        // Unlike NGUI, which starts in the language saved in PlayerPrefs and saves each change
        // there, this stub always starts in English and saves nothing.
        if (string.IsNullOrEmpty(mLanguage))
        {
            currentLanguage = "English";
        }
    }

    public string Get(string key)
    {
        string val;
        return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
    }
}
