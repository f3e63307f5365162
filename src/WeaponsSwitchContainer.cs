/*
 * Shows one button per weapon in the current profile and applies the weapon that is clicked.
 * SetView reuses the buttons kept from earlier calls, creates new ones only when the profile has
 * more weapons than before, and hides the spares. Each button is named after its weapon, and
 * WeaponClicked parses that name back to a PlayersWeapons value before setting the weapon and
 * returning to the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapon switch screen: one button per weapon of the profile; a click installs that weapon
/// on the selected turret and goes back to the game.
/// </summary>
public class WeaponsSwitchContainer : UnityBehaviour
{
    public GameObject WeaponButtonPrefab;
    public Transform Grid;
    public float CellWidth = 110;

    private List<GameObject> buttons = new List<GameObject>();

    public void SetView()
    {
        List<PlayersWeapons> weapons = Profile.Current.Weapons;
        for (int i = 0; i < weapons.Count; i++)
        {
            if (i == buttons.Count)
            {
                GameObject created = InstantiateAttach(Grid, WeaponButtonPrefab, Vector3.zero, Quaternion.identity, true);
                created.GetComponent<UIButtonMessage>().target = gameObject;
                buttons.Add(created);
            }
            GameObject button = buttons[i];
            button.name = weapons[i].ToString();
            button.GetComponentInChildren<UISprite>().spriteName = weapons[i] + "_icon";
            // Centres the row on the grid: with 3 weapons and CellWidth 110, x is -110, 0 and 110.
            button.transform.localPosition = new Vector3((i - (weapons.Count - 1) * 0.5f) * CellWidth, 0, 0);
            Active(button, true);
        }
        for (int i = weapons.Count; i < buttons.Count; i++)
        {
            Active(buttons[i], false);
        }
    }

    private void WeaponClicked(GameObject button)
    {
        // Enum.Parse throws if a button's name is not a PlayersWeapons name.
        WeaponManager.SetWeapon((PlayersWeapons)Enum.Parse(typeof(PlayersWeapons), button.name));
        GameStateManager.ChangeGameState(GameState.InGame);
    }
}
