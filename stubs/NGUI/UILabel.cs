// Stand-in for the NGUI 2.x UI package (not NGUI): UILabel.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
}
