// Stand-in for the NGUI 2.x UI package (not NGUI): UIInput.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    private string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            if (label != null)
            {
                label.text = mText;
            }
        }
    }
}
