/*
 * Shows one shield type in the store and lets the player buy, upgrade or sell it. SetInfo reads
 * the owned level from the current profile, with -1 meaning not owned, and rebuilds the stat
 * sliders, labels and upgrade bar. Sell and UpgradeClicked change the profile and then call
 * SetInfo again so the view follows. The last instance given a shield is kept in the static
 * Current.
 */
using System;
using UnityEngine;
#region

using Object = UnityEngine.Object;

#endregion
public class ShieldDetailedInfo : ContainerElementBase 
{
    public GameObject SellBtn;
    public UILabel SellName;

    public GameObject SliderControlPrefab;
    public Transform SlidersTrans;
    public UIFilledSprite UpgadeSprite;

    /// <summary>
    /// -1 when the profile does not own the shield, otherwise its upgrade level.
    /// </summary>
    private int UpgrLevel;
    public UILabel UpgradeName;
    public UILocalize WeaponName;
    private readonly Vector3 SlidersOffset = new Vector3(0f, -40f, 0f);
    private Shield curInfo;
    private ShieldType shieldType;
    public UISprite weaponSprite;
    public static ShieldDetailedInfo Current { get; private set; }
    public override void Init()
    {
    }

    public void SetInfo(ShieldType shieldType)
    {
        Current = this;
        this.shieldType = shieldType;
        UpgrLevel = -1;

        if (Profile.Current.HasShiled(shieldType))
            UpgrLevel = Profile.Current.GetShieldLvl(shieldType);

        if (UpgrLevel < 0)
            curInfo = ShieldHelper.GetInfo(shieldType, 0);
        else
            curInfo = ShieldHelper.GetInfo(shieldType, UpgrLevel);

        SetSliders();
        WeaponName.Key = ShieldHelper.GetLocalizeKey(shieldType);
        // Bar fill by owned level: unowned gives 0, level 0 gives 0.2, level 4 gives 1.
        UpgadeSprite.fillAmount = (UpgrLevel + 1) / 5f;
        SellName.text = string.Format(Localization.instance.Get("Sell"), PriceManager.GetSellCost(shieldType, UpgrLevel), 1);
        Active(SellBtn, UpgrLevel >= 0);

        // Button text: "full" at max level, a Buy price for level 0 when unowned, otherwise the
        // price of the next level.
        if (UpgrLevel == ShieldHelper.GetMaxLvl(shieldType))
            UpgradeName.text = Localization.instance.Get("FullUpgrade");
        else if (UpgrLevel < 0)
            UpgradeName.text = string.Format(Localization.instance.Get("Buy"), PriceManager.GetNextUpgradeCost(shieldType, 0));
        else
            UpgradeName.text = string.Format(Localization.instance.Get("Upgrade"),
                                             PriceManager.GetNextUpgradeCost(shieldType, UpgrLevel + 1));

        weaponSprite.spriteName = shieldType.ToString() + "_icon_small";
    }
    public void OnEnable()
    {
        Active(SellBtn,  UpgrLevel >= 0);
    }
    public void Sell()
    {
        if (UpgrLevel >= 0)
        {
            // The refund is the sell price of the current level and is credited after removal;
            // SetInfo then rereads ownership.
            int sellCost = PriceManager.GetSellCost(shieldType, UpgrLevel);
            Profile.Current.RemoveShield(shieldType);
            Profile.Current.AddMoney(sellCost);
            SetInfo(shieldType);
        }
    }
    public void UpgradeClicked()
    {
        // At max level the click does nothing; otherwise funds are checked as Money - cost >= 0,
        // so spending exactly all money is allowed.
        if (UpgrLevel < ShieldHelper.GetMaxLvl(shieldType))
        {
            if (UpgrLevel < 0)
            {
                int cost = PriceManager.GetNextUpgradeCost(shieldType, 0);

                if (Profile.Current.Money - cost >= 0)
                {
                    Profile.Current.AddShield(shieldType, 0);
                    Profile.Current.SubMoney(cost);
                    Analytics.LogEvent("SL Buying", "Buy Shield", shieldType.ToString(), 0);
                }
                else
                {
                    // The alert gets one OK button and an action array holding a single null
                    // entry.
                    GuiManager.ShowAlert(null, "NoMoney", new string[] { "OK" }, new Action[1], null);
                }
            }
            else
            {
                int cost = PriceManager.GetNextUpgradeCost(shieldType, UpgrLevel + 1);

                if (Profile.Current.Money - cost >= 0)
                {
                    Analytics.LogEvent("SL Buying", "Upgrade Shield", shieldType.ToString() + " - " + (UpgrLevel + 1), 0);
                    Profile.Current.AddShield(shieldType, UpgrLevel + 1);
                    Profile.Current.SubMoney(cost);
                }
                else
                {
                    GuiManager.ShowAlert(null, "NoMoney", new string[] { "OK" }, new Action[1], null);
                }
            }
            SetInfo(shieldType);
        }
    }
    private void SetSliders()
    {
        CleanUpSliders();
        int index = 0;
        var maxLvl = ShieldHelper.GetMaxLvl(shieldType);
        // Comparison level is the next level capped at max. With a max of 4, level 2 compares with
        // 3, level 4 compares with itself, and unowned (-1) compares with 0.
        int upgrLvl = UpgrLevel < maxLvl ? UpgrLevel + 1 : UpgrLevel;
        Shield nextInfo = ShieldHelper.GetInfo(shieldType, upgrLvl);
        // Sliders stack downward by SlidersOffset times their index: 0, -40, -80 and -120 on y.
        SliderControl sbHP = InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index, Quaternion.identity);
        sbHP.SetInfo("ShieldHP", curInfo.HP, nextInfo.HP, 2500f, true);
        index++;
        SliderControl sbTimeout = InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index, Quaternion.identity);
        // Timeouts are shown as their reciprocals, so a timeout of 5 shows as 0.2.
        sbTimeout.SetInfo("ShieldRechTimeot", (1f / curInfo.RechargeTimeout), (1f / nextInfo.RechargeTimeout), 0.2f, false);
        index++;
        SliderControl sbRS = InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index, Quaternion.identity);
        sbRS.SetInfo("ShieldRechSpeed", curInfo.RechargeSpeed, nextInfo.RechargeSpeed, 220f, false);
        index++;
        SliderControl sbCost = InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index, Quaternion.identity);
        // For an unowned shield, the current charge cost is taken at level 0.
        sbCost.SetInfo("ShieldCost", PriceManager.GetChargeCost(shieldType, UpgrLevel < 0 ? 0 : UpgrLevel), PriceManager.GetChargeCost(shieldType, upgrLvl), 800f, true);
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount and the indices stay stable
    /// through the loop, and the old sliders remain beside the new ones until then.
    /// </summary>
    private void CleanUpSliders()
    {
        for (int i = 0; i < SlidersTrans.childCount; i++)
            Destroy(SlidersTrans.GetChild(i).gameObject);
    }
}
