using UnityEngine;

/// <summary>
/// Click handler is empty; the fields have no effect in this class.
/// </summary>
[AddComponentMenu("GuiBehaviour/Debug/ButtonAddShield")]
public class ButtonAddShield : UnityBehaviour 
{
	public float maxHP=1000;
	public float restoreTimeout=10;
	public float restoreSpeed=100;

	void OnClick()
	{
	}
}
