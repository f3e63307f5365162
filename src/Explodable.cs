/*
 * Lets other code set off an AircraftWeaponMine on the same object through Hit.
 */
using UnityEngine;

public class Explodable : UnityBehaviour
{
    AircraftWeaponMine mine;
    void Awake()
    {
        mine = gameObject.GetComponent<AircraftWeaponMine>();
    }

    public void Hit()
    {
        if (mine != null)
        {
            mine.Explode();
        }
    }
}
