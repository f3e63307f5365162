using System;
using UnityEngine;

/// <summary>
/// Подробная информация о выданном бонусе миссии.
/// </summary>
public class StageBonusDetailedInfo : UnityBehaviour
{
    /// <summary>
    /// Звезда.
    /// </summary>
    public UISlicedSprite starSprite;

    /// <summary>
    /// Заполненый спрайт.
    /// </summary>
    public UISlicedSprite nameStarSpriteFull;

    /// <summary>
    /// Очищенный спрайт.
    /// </summary>
    public UISlicedSprite nameStarSpriteEmpty;

    /// <summary>
    /// Описание.
    /// </summary>
    public UILocalize Description;

    /// <summary>
    /// Задать информацию.
    /// </summary>
    public void SetInfo(bool got, Bonus bonus)
    {
        // Copies a sprite name from a template sprite, so the full and empty looks can be set in
        // the editor.
        if (got)
        {
            this.starSprite.spriteName = this.nameStarSpriteFull.spriteName;
        }
        else
        {
            this.starSprite.spriteName = this.nameStarSpriteEmpty.spriteName;
        }

        // The key is built from the lowercased bonus name, so each bonus needs a matching
        // "stage_bonus_" entry.
        this.Description.Key = "stage_bonus_" + bonus.ToString().ToLower();
    }
}
