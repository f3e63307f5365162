/*
 * Debug button component that, when clicked, adds an Apache helicopter to the mission through
 * MissionManager.
 */
using UnityEngine;

namespace Assets.Scripts
{


	[AddComponentMenu("GuiBehaviour/Debug/ButtonAddHelicopter")]
	public class ButtonAddHelicopter : MonoBehaviour
	{
		private void OnClick()
		{
			MissionManager.AddHelicopter(UnitName.Apache);
		}
	}
}
