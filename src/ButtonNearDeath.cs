/*
 * Shows the debug bonus on the assigned label at Awake, and adds that amount to the current
 * profile's money on each click.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/ButtonNeardeath")]
public class ButtonNeardeath : MonoBehaviour
{
    public UILabel label;

    void Awake()
    {
        label.text = "+ " + DebugMoney;
    }
    void OnClick()
    {
        Profile.Current.AddMoney(DebugMoney);
    }

    private const int DebugMoney = 9999;
}
