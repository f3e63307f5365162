// Stand-in for the NGUI 2.x UI package (not NGUI): UIPopupList.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public UILabel textLabel;
    private string mSelectedItem;

    public string selection
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem != value)
            {
                mSelectedItem = value;
                if (textLabel != null)
                {
                    // The label shows the item as is; NGUI's list can localize it first.
                    textLabel.text = value;
                }
                gameObject.SendMessage("OnSelectionChange", mSelectedItem, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
