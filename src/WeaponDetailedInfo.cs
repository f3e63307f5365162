/*
 * Detail panel for one weapon. It shows six slider rows that compare the current, next and maximum
 * upgrade levels, along with an upgrade progress bar and sell and buy or upgrade labels with
 * prices. A negative upgrade level from the profile means the weapon is not owned. In that case
 * the stats use level 0, the sell button is hidden and the upgrade label shows a buy price. Sell
 * and UpgradeClicked change the profile's weapons and money and then call SetInfo again to rebuild
 * the panel, so SetInfo must have run first to set WeaponType and UpgrLevel. The static Current
 * points to the panel whose SetInfo ran last.
 */
using UnityEngine;

[AddComponentMenu("Gui/Container/Weapon detailed info")]
public class WeaponDetailedInfo : ContainerElementBase
{
    public GameObject SellBtn;
    public UILabel SellName;
    public GameObject SliderControlPrefab;
    public Transform SlidersTrans;
    public UILabel UpgradeName;
    public UILocalize WeaponName;
    public UIFilledSprite UpgadeSprite;
    public UISprite weaponSprite;

    private int UpgrLevel;
    private WeaponInfo curInfo;
    /// <summary>
    /// Each slider row is placed 40 units below the previous one.
    /// </summary>
    private readonly Vector3 SlidersOffset = new Vector3(0f, -40f, 0f);

    public static WeaponDetailedInfo Current { get; private set; }
    public PlayersWeapons WeaponType { get; private set; }

    public override void Init() {}

    public void SetInfo(PlayersWeapons pw)
    {
        Current = this;
        WeaponType = pw;
        UpgrLevel = Profile.Current.WeaponUpgradeLevel(pw, false);

        // A weapon that is not owned shows its level 0 stats as the current stats.
        if (UpgrLevel < 0)
            curInfo = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(pw, 0);
        else
            curInfo = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(pw, UpgrLevel);


        SetSliders();

        WeaponName.Key = pw.ToString();

        // This is the level as a fraction of the maximum; for example, with a maximum of 5, level
        // 2 fills 0.4.
        UpgadeSprite.fillAmount = UpgrLevel/(float) WeaponUpgradeHelper.MaxUpgradeLevel;

        // The localized format gets the sell price as {0} and 1 as {1}.
        SellName.text = string.Format(Localization.instance.Get("Sell"), PriceManager.GetSellCost(pw, UpgrLevel), 1);
        SellBtn.Active(UpgrLevel >= 0);

        // The maximum level is checked first. An unowned weapon shows the price of level 0, and an
        // owned one shows the price of level UpgrLevel + 1.
        if (UpgrLevel == WeaponUpgradeHelper.MaxUpgradeLevel)
            UpgradeName.text = Localization.instance.Get("FullUpgrade");    
        else if (UpgrLevel < 0)
            UpgradeName.text = string.Format(Localization.instance.Get("Buy"), PriceManager.GetNextUpgradeCost(pw, 0));
        else
            UpgradeName.text = string.Format(Localization.instance.Get("Upgrade"), PriceManager.GetNextUpgradeCost(pw, UpgrLevel + 1));

        weaponSprite.spriteName = pw.ToString() + "_icon";
    }

    public void OnEnable()
    {
        // This reapplies the sell button visibility whenever the panel is enabled. Before any
        // SetInfo call UpgrLevel is 0, so the button shows.
        SellBtn.Active(UpgrLevel >= 0);
    }
    
    public void Sell()
    {
        // The last remaining weapon cannot be sold; the profile needs at least two weapons to sell
        // one.
        if (Profile.Current.GetNumOfWeapons() > 1)
        {
            // A weapon that is not owned is ignored.
            if (UpgrLevel >= 0)
            {
                // The price is taken at the current level before the weapon is removed from the
                // profile.
                int cost = PriceManager.GetSellCost(WeaponType, UpgrLevel);
                Profile.Current.RemoveWeapon(WeaponType);
                Profile.Current.AddMoney(cost);
                // Rebuilds the panel so that it shows the weapon as not owned.
                SetInfo(WeaponType);
            }
        }
        else
            GuiManager.ShowAlert(null, "ErrorLastWeapon", new string[] { "OK" }, new System.Action[] { null });
    }

    //upgrade the weapon...
    public void UpgradeClicked()
    {
        // At the maximum level nothing happens, not even a refresh.
        if (UpgrLevel < WeaponUpgradeHelper.MaxUpgradeLevel)
        {
            if (UpgrLevel < 0)
            {
                int upgradeMoneyCost = PriceManager.GetNextUpgradeCost(WeaponType, 0);
                // This is the same as Money >= cost, so money 100 against a cost of 100 succeeds
                // and leaves 0.
                if (Profile.Current.Money - upgradeMoneyCost >= 0)
                {
                    Analytics.LogEvent("SL Buying", "Buy Weapon", WeaponType.ToString(), 0);
                    // Buying adds the weapon at level 0, and the money is taken after it is added.
                    Profile.Current.AddWeapon(WeaponType, 0);
                    Profile.Current.SubMoney(upgradeMoneyCost);   
                }
                else
                {
                    GuiManager.ShowAlert(null, "NoMoney", new string[] { "OK" }, new System.Action[] { null });
                }
            }
            else
            {
                int upgradeMoneyCost = PriceManager.GetNextUpgradeCost(WeaponType, UpgrLevel + 1);

                if (Profile.Current.Money - upgradeMoneyCost >= 0)
                {
                    // The event records the level being reached, which is UpgrLevel + 1.
                    Analytics.LogEvent("SL Buying", "Upgrade Weapon", WeaponType.ToString() + " - " + (UpgrLevel+1), 0);
                    Profile.Current.UpgradeWeapon(WeaponType);
                    Profile.Current.SubMoney(upgradeMoneyCost);   
                }
                else
                { 
                    GuiManager.ShowAlert(null, "NoMoney", new string[] { "OK" }, new System.Action[] { null });
                }
            }
            // The refresh and the achievement check run after every attempt below the maximum,
            // including one that ended in the no-money alert.
            SetInfo(WeaponType);
            AchievementHelper.ProcessAchievemnts();
        }
    }

    //setup the sliders _gb / _gb + 1 / _gb_max
    private void SetSliders()
    {
        int maxUpgrLevel = WeaponUpgradeHelper.MaxUpgradeLevel;   
       
        //set the next level if it exists...
        //  otherwise set the current levle
        int nextUpgrLevel  = Mathf.Clamp(UpgrLevel < maxUpgrLevel ? UpgrLevel+1 : UpgrLevel, 0, WeaponUpgradeHelper.MaxUpgradeLevel);

        WeaponInfo nextInfo = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(WeaponType, nextUpgrLevel);
        WeaponInfo maxInfo = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(WeaponType, maxUpgrLevel);

        // Old rows are removed first, so repeated SetInfo calls do not stack sliders.
        CleanUpSliders();

        int offsetModifier = 0;
        SliderControl sCntrl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * offsetModifier, Quaternion.identity);
        sCntrl.SetInfo("Damage", curInfo.Damage, nextInfo.Damage, maxInfo.Damage);
        offsetModifier++;

        sCntrl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * offsetModifier, Quaternion.identity);
        sCntrl.SetInfo("Mag", curInfo.Ammo, nextInfo.Ammo, maxInfo.Ammo);
        offsetModifier++;

        sCntrl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * offsetModifier, Quaternion.identity);
        // Shooting rate and reload time are passed as reciprocals, so a smaller value shows as a
        // larger one; 0.5 becomes 2.
        sCntrl.SetInfo("ShotRate", 1f / curInfo.ShootingRate, 1f / nextInfo.ShootingRate, 1f / maxInfo.ShootingRate, false);
        offsetModifier++;

        sCntrl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * offsetModifier, Quaternion.identity);
        sCntrl.SetInfo("ReloadTime", 1f /curInfo.ReloadTime, 1f / nextInfo.ReloadTime, 1f / maxInfo.ReloadTime, false);
        offsetModifier++;

        sCntrl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * offsetModifier, Quaternion.identity);
        // Scatter is passed as 10 divided by the angle, so 2 degrees shows as 5.
        sCntrl.SetInfo("Scatter", 1f/curInfo.ScatterAngleDeg * 10f, 1f / nextInfo.ScatterAngleDeg * 10f, 1f / maxInfo.ScatterAngleDeg * 10f, false);
        offsetModifier++;

        sCntrl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * offsetModifier, Quaternion.identity);
        // Install time is the only time-based stat passed as it is, without taking the reciprocal.
        sCntrl.SetInfo("InstTime", curInfo.InstallTime, nextInfo.InstallTime, maxInfo.InstallTime, false);
        offsetModifier++;
    }

    //clean up all installed sliders
    private void CleanUpSliders()
    {
        // Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
        // during the loop and every child index is visited.
        for (int i = 0; i < SlidersTrans.childCount; i++)
        {
            Destroy(SlidersTrans.GetChild(i).gameObject);
        }
    }
}
