/*
 * Each frame writes the bullet count of the selected turret's current weapon into the UILabel on
 * the same object, leaving the text unchanged when there is no turret or weapon; without a label
 * the object is deactivated and an error logged.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/LabelAmmo")]
public class LabelAmmo : UnityBehaviour
{
    UILabel label;


    void Start()
    {
        label = gameObject.GetComponent<UILabel>();
        if (label == null)
        {
            Active(gameObject, false);
            Debug.LogError("Game object \"" + name + "\" doesn't contains attached UIlabel");
        }
    }

    void Update()
    {
        if (TurretHelper.SelectedTurret != null && TurretHelper.SelectedTurret.CurrentWeapon!=null)
        {
            label.text = TurretHelper.SelectedTurret.CurrentWeapon.BulletsCount.ToString();
        }
    }
}
