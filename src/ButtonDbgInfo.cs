/*
 * On click, toggles DbgObj between active and inactive; nothing happens while DbgObj is unset.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/ButtonDbgInfo")]
public class ButtonDbgInfo : UnityBehaviour
{
	public GameObject DbgObj;

   	void OnClick()
    {
        if (DbgObj != null)
            Active(DbgObj, !DbgObj.activeSelf);
    }
}
