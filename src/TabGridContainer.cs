/*
 * Fills the shop grid with one element per value of the enum that matches the tab, and maps each
 * click back through that value. SetView remembers the tab and builds its elements from the
 * current profile and PriceManager, then repositions the grid. ChildClicked casts the element's
 * Enum2Int back to the tab's enum. Weapon and shield picks go into static fields before their
 * detailed screen opens. Modifier, support and pack clicks are passed on to ModifiersHelper,
 * AircraftSupportHelper and InApp. Init does nothing, so SetView must run before clicks are
 * handled.
 */
using System;
using UnityEngine;

/// <summary>
/// A shop tab's grid of items for one TabElementType. A click on a weapon or a shield opens its
/// detailed page; a click on an ammo modifier or a support strike buys it, on a pack asks the store.
/// </summary>
[AddComponentMenu("Gui/Container/Tab grid container")]
public class TabGridContainer : ContainerElementBase
{
	/// <summary>
	/// Set by ChildClicked just before the detailed weapon screen is shown.
	/// </summary>
	public static PlayersWeapons DetailedInfoWeapon;
	public static ShieldType DetailedInfoShiled;
	/// <summary>
	/// The last support element clicked to buy, stored before BuySupport runs.
	/// </summary>
	public static TabGridElement clickedTabGridElement;

	public GameObject ElementPrefab;
	public UIGrid Grid;

	/// <summary>
	/// The tab from the last SetView, which ChildClicked uses to read element values.
	/// </summary>
	private TabElementType type;

	public override void Init()
	{
	}

	public void SetView(TabElementType type)
	{
		this.type = type;
		Profile p = Profile.Current;
		switch (type)
		{
			case TabElementType.weapon:
				foreach (PlayersWeapons pw in Enum.GetValues(typeof(PlayersWeapons)))
				{
					int lvl = p.WeaponUpgradeLevel(pw, false);
					// A weapon not owned has lvl -2, so it shows as not owned, and next clamps to
					// 0, the price of buying it. Owned at level 1, next is 2.
					int next = Mathf.Clamp(lvl + 1, 0, WeaponUpgradeHelper.MaxUpgradeLevel);
					NewElement(pw.ToString()).SetInfoUpgradable(this, pw.ToString(), lvl >= 0, PriceManager.GetNextUpgradeCost(pw, next),
						lvl / (float)WeaponUpgradeHelper.MaxUpgradeLevel, (int)pw);
				}
				break;
			case TabElementType.armor:
				foreach (ShieldType st in Enum.GetValues(typeof(ShieldType)))
				{
					// Not owned gives -1, so next is 0 and the bar (lvl + 1) / (max + 1) is empty.
					// Level 1 of a maximum of 3 fills 2/4.
					int lvl = p.HasShiled(st) ? p.GetShieldLvl(st) : -1;
					int next = Mathf.Clamp(lvl + 1, 0, ShieldHelper.GetMaxLvl(st));
					NewElement(st.ToString()).SetInfoUpgradable(this, ShieldHelper.GetLocalizeKey(st), ShieldHelper.GetSpriteName(st), lvl >= 0,
						PriceManager.GetNextUpgradeCost(st, next), (lvl + 1) / (ShieldHelper.GetMaxLvl(st) + 1f), (int)st);
				}
				break;
			case TabElementType.modif:
				foreach (ModifierEffect e in Enum.GetValues(typeof(ModifierEffect)))
				{
					// none is not a modifier that can be bought.
					if (e != ModifierEffect.none)
					{
						NewElement(e.ToString()).SetInfoConsumable(this, ModifiersHelper.GetModifierSpriteName(e), Modifier.GetModifierName(e) + "_name",
							PriceManager.GetModifierCost(e), (int)e);
					}
				}
				break;
			case TabElementType.money:
				foreach (PackName pack in Enum.GetValues(typeof(PackName)))
				{
					Pack info = PackHelper.GetPackInfo(pack);
					// A pack holding only money gets the money icon, and any pack with modifiers
					// or weapons gets the pack icon.
					bool isMoney = info.Sl > 0 && info.PackModifiers == null && info.Weaponses == null;
					NewElement(pack.ToString()).SetInfoConsumable(this, isMoney ? "money_pack" : "pack_icon_small", info.Name, PriceManager.GetPackCost(pack), (int)pack,
						true, PriceManager.IsPackDiscount(pack));
				}
				break;
			case TabElementType.StrikeSelect:
				foreach (AircraftSupportWeaponType t in Enum.GetValues(typeof(AircraftSupportWeaponType)))
				{
					// A one-time strike that is already owned is passed int.MinValue instead of a
					// price.
					NewElement(t.ToString()).SetInfoConsumable(this, AircraftSupportHelper.GetIngameSupportSpriteName(t), AircraftSupportHelper.GetSupportName(t),
						IsBoughtSupport(t) ? int.MinValue : PriceManager.GetSupportCost(t), (int)t);
				}
				break;
		}
		Grid.Reposition();
	}

	/// <summary>
	/// Each item is named after what it sells, so it can be told apart from the others.
	/// </summary>
	private TabGridElement NewElement(string itemName)
	{
		// Each element is created under the grid's transform at its local origin; Grid.Reposition
		// lays them out afterwards.
		var element = InstantiateAttach<TabGridElement>(Grid.transform, ElementPrefab, Vector3.zero, Quaternion.identity, false);
		element.name = itemName;
		return element;
	}

	/// <summary>
	/// A strike that is not used up is bought once.
	/// </summary>
	private static bool IsBoughtSupport(AircraftSupportWeaponType t)
	{
		return !AircraftSupportManager.IsConsumableSupport(t) && Profile.Current.GetSupportCount(t) > 0;
	}

	public virtual void ChildClicked(TabGridElement tge)
	{
		switch (type)
		{
			case TabElementType.weapon:
				// Enum2Int holds the enum value given in SetView, cast back here with the current
				// tab's type.
				DetailedInfoWeapon = (PlayersWeapons)tge.Enum2Int;
				GuiManager.ShowGUIScreen(GUIScreen.ShopDetailedWeaponInfo);
				break;
			case TabElementType.armor:
				DetailedInfoShiled = (ShieldType)tge.Enum2Int;
				GuiManager.ShowGUIScreen(GUIScreen.ShopDetailedShiledInfo);
				break;
			case TabElementType.modif:
				// The effect is handed over in a static field, since BuyModifier takes no
				// argument, so the assignment has to come first.
				ModifiersHelper.toBuy = (ModifierEffect)tge.Enum2Int;
				ModifiersHelper.BuyModifier();
				break;
			case TabElementType.money:
				// GetPackBundleId finds the id built for this pack in Product's catalogue.
				InApp.Purchase(Product.GetPackBundleId((PackName)tge.Enum2Int));
				break;
			case TabElementType.StrikeSelect:
				// A click on a one-time strike that is already owned does nothing.
				if (IsBoughtSupport((AircraftSupportWeaponType)tge.Enum2Int))
				{
					break;
				}
				clickedTabGridElement = tge;
				AircraftSupportHelper.supporToBy = (AircraftSupportWeaponType)tge.Enum2Int;
				AircraftSupportHelper.BuySupport();
				break;
		}
	}
}
