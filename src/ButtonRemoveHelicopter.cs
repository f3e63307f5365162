/*
 * On click, asks MissionManager to remove the helicopter.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/ButtonRemoveHelicopter")]
public class ButtonRemoveHelicopter : UnityBehaviour
{
    void OnClick()
    {
        MissionManager.RemoveHelicopter();
    }
}
