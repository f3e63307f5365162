/*
 * Marks daily bonus progress by tinting the first Days icons and backgrounds with DoneColor, then
 * labels the reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusContainer : ContainerElementBase
{
    public UILabel text;
    public List<UISprite> icons;
    public List<UISlicedSprite> bgs;
    public override void Init()
    {
        int days = DailyBonus.Days;
        for (int i = 0; i < icons.Count; i++)
        {
            if (i < days)
            {
                icons[i].color = DoneColor;
                bgs[i].color = DoneColor;
            }
        }
        // On day 5 with an effect, the last icon is replaced with the modifier's sprite and the
        // label lists the modifier plus turret support. Any other case lists that day's SL plus a
        // mine; for example, Days 2 reads BonusSL[1], so this path needs Days of at least 1.
        if (days == 5 && (DailyBonus.Effect != ModifierEffect.none))
        {
            text.text = "+" + Localization.instance.Get(Modifier.GetModifierName(DailyBonus.Effect) + "_name")
                + "\n+" + Localization.instance.Get(AircraftSupportWeaponType.TurretSupport.ToString());
            icons[days - 1].spriteName = ModifiersHelper.GetModifierSpriteName(DailyBonus.Effect);
        }
        else
            text.text = "+" + DailyBonus.BonusSL[days - 1] + " SL\n+" + Localization.instance.Get(AircraftSupportWeaponType.Mine.ToString());
    }

    public static Color DoneColor = new Color(0.69803923f, 0.8666667f, 0.49411765f);
}
