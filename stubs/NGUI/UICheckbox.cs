// Stand-in for the NGUI 2.x UI package (not NGUI): UICheckbox.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    private bool mChecked;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (mChecked != value)
            {
                mChecked = value;
                // Only this object gets the message; NGUI's checkbox also handles radio groups,
                // which this stub does not.
                gameObject.SendMessage("OnActivate", mChecked, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnClick()
    {
        if (enabled)
        {
            isChecked = !isChecked;
        }
    }
}
