using UnityEngine;

/// <summary>
/// Installs a new shield with these values as the one the stage uses.
/// </summary>
[AddComponentMenu("GuiBehaviour/Debug/ButtonAddShield")]
public class ButtonAddShield : UnityBehaviour 
{
	public float maxHP=1000;
	public float restoreTimeout=10;
	public float restoreSpeed=100;

	void OnClick()
	{
		Profile.Current.InstalledShield = new Shield(maxHP, restoreTimeout, restoreSpeed);
	}
}
