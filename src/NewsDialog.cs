/*
 * Shows a news message with up to three purchasable pack buttons. InitData stores the message key
 * and pack list, then chooses a button layout from the pack count. It fills each visible button
 * with the pack's icon, name, cost, id and discount flag. Each button also gets a private
 * container whose click handler starts an in-app purchase for the clicked pack. ReShowNews passes
 * the stored key and packs back to GuiManager.ShowNews.
 */
using UnityEngine;


using ExtensionMethods;

public class NewsDialog : UnityBehaviour
{
	public TabGridElement buttonCenter;
	public TabGridElement buttonLeft;
	public TabGridElement buttonRigdth;

	public UILocalize message;

	public DraggablePanel panel;

	private string messageKey;
	private PackName[] packs;
	
	public void InitData(string messageKey, PackName[] packs)
	{
		// A null pack list becomes an empty array, so the count switch hides all three buttons and
		// ReShowNews later passes an empty array rather than null.
		if (packs == null)
		{
			packs = new PackName[] { };
		}

		message.Key = messageKey;
		
		this.messageKey = messageKey;
		this.packs = packs;
		
		// Layout by count: one pack uses the centre button, two use left and right, and three use
		// left, centre and right in array order. Counts above three match no case, so button
		// visibility stays as before and only the panel is reinitialised.
		switch (packs.Length)
		{
			case 0:
				UnityBehaviour.Active(buttonCenter.gameObject, false);
				UnityBehaviour.Active(buttonLeft.gameObject, false);
				UnityBehaviour.Active(buttonRigdth.gameObject, false);
				break;

			case 1:
				UnityBehaviour.Active(buttonCenter.gameObject, true);
				UnityBehaviour.Active(buttonLeft.gameObject, false);
				UnityBehaviour.Active(buttonRigdth.gameObject, false);

				PackName name = packs[0];
				Pack info = PackHelper.GetPackInfo(name);

				// A pack counts as money-only when it grants sl and both its modifier and weapon
				// lists are null, and then it gets the money icon. Example: Sl 500 with both lists
				// null gives money_pack. Sl 500 with an empty but non-null modifier list gives
				// pack_icon_small.
				bool isMoney = info.Sl > 0 && info.PackModifiers == null && info.Weaponses == null;
				// The pack enum is passed as its int value because ChildClicked casts the
				// element's Enum2Int back to PackName to choose the product to buy.
				buttonCenter.SetInfoConsumable(new TabGridContainerOvveridr(), isMoney ? "money_pack" : "pack_icon_small", info.Name, PriceManager.GetPackCost(name), (int)name, true, PriceManager.IsPackDiscount(name));

				break;

			case 2:
				UnityBehaviour.Active(buttonCenter.gameObject, false);
				UnityBehaviour.Active(buttonLeft.gameObject, true);
				UnityBehaviour.Active(buttonRigdth.gameObject, true);

				PackName name1 = packs[0];
				Pack info1 = PackHelper.GetPackInfo(name1);

				bool isMoney1 = info1.Sl > 0 && info1.PackModifiers == null && info1.Weaponses == null;
				buttonLeft.SetInfoConsumable(new TabGridContainerOvveridr(), isMoney1 ? "money_pack" : "pack_icon_small", info1.Name, PriceManager.GetPackCost(name1), (int)name1, true, PriceManager.IsPackDiscount(name1));

				PackName name2 = packs[1];
				Pack info2 = PackHelper.GetPackInfo(name2);

				bool isMoney2 = info2.Sl > 0 && info2.PackModifiers == null && info2.Weaponses == null;
				buttonRigdth.SetInfoConsumable(new TabGridContainerOvveridr(), isMoney2 ? "money_pack" : "pack_icon_small", info2.Name, PriceManager.GetPackCost(name2), (int)name2, true, PriceManager.IsPackDiscount(name2));

				break;

			case 3:
				UnityBehaviour.Active(buttonCenter.gameObject, true);
				UnityBehaviour.Active(buttonLeft.gameObject, true);
				UnityBehaviour.Active(buttonRigdth.gameObject, true);

				PackName name3 = packs[0];
				Pack info3 = PackHelper.GetPackInfo(name3);

				bool isMoney3 = info3.Sl > 0 && info3.PackModifiers == null && info3.Weaponses == null;
				buttonLeft.SetInfoConsumable(new TabGridContainerOvveridr(), isMoney3 ? "money_pack" : "pack_icon_small", info3.Name, PriceManager.GetPackCost(name3), (int)name3, true, PriceManager.IsPackDiscount(name3));

				PackName name4 = packs[1];
				Pack info4 = PackHelper.GetPackInfo(name4);

				bool isMoney4 = info4.Sl > 0 && info4.PackModifiers == null && info4.Weaponses == null;
				buttonCenter.SetInfoConsumable(new TabGridContainerOvveridr(), isMoney4 ? "money_pack" : "pack_icon_small", info4.Name, PriceManager.GetPackCost(name4), (int)name4, true, PriceManager.IsPackDiscount(name4));

				PackName name5 = packs[2];
				Pack info5 = PackHelper.GetPackInfo(name5);

				bool isMoney5 = info5.Sl > 0 && info5.PackModifiers == null && info5.Weaponses == null;
				buttonRigdth.SetInfoConsumable(new TabGridContainerOvveridr(), isMoney5 ? "money_pack" : "pack_icon_small", info5.Name, PriceManager.GetPackCost(name5), (int)name5, true, PriceManager.IsPackDiscount(name5));

				break;
		}

		if (panel != null)
		{
			panel.SetNeedReinit();
		}
	}

	/// <summary>
	/// Reopens the news with the arguments of the last InitData; before any InitData call, both
	/// stored values are still null.
	/// </summary>
	public void ReShowNews()
	{
		GuiManager.ShowNews(messageKey, packs);
	}

	/// <summary>
	/// Container handed to the pack buttons; a click buys the pack whose id the clicked element
	/// carries.
	/// </summary>
	private class TabGridContainerOvveridr : TabGridContainer
	{
		private PackName inAppPackNameToBuy;
		
		public override void ChildClicked(TabGridElement tge)
		{
			Localization l = Localization.instance;

			InApp.Purchase(Product.GetPackBundleId((PackName)tge.Enum2Int));
		}

		private void CallMakeInAppPurchase()
		{
			InApp.Purchase(Product.GetPackBundleId(inAppPackNameToBuy));
		}
	}
}
