using System;
using UnityEngine;

/// <summary>
/// Панелька с настройками, где включаем инфу о выбранном оружии в магазине.
/// </summary>
public class ShowWeaponInfo : UnityBehaviour
{
    private void OnClick()
    {
        // The weapon name is used as the title key, and the same name plus "_info" as the text
        // key; the single button has a null action.
        GuiManager.ShowAlert(TabGridContainer.DetailedInfoWeapon.ToString(), TabGridContainer.DetailedInfoWeapon.ToString() + "_info", new[]{"ok"}, new Action[1], null);
    }
}
