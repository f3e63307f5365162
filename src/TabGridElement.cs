/*
 * A shop grid cell that shows either an upgradable item or a consumable item. An upgradable item
 * has a cost, an upgrade bar and either a buy part or an upgrade part; a consumable has a cost
 * label with an optional "$" and an optional gold background. Clicks are reported to the
 * TabGridContainer set by the SetInfo methods, and Enum2Int identifies the item. OnPress, OnDrag
 * and Update together suppress the click that ends a drag. A drag sets a flag that stays set until
 * Update sees the press released, and drag deltas are passed on to the ancestors.
 */
using UnityEngine;

[AddComponentMenu("Gui/Element/Tab grid element")]
public class TabGridElement : ContainerElementBase
{
    public GameObject BuyParent;

    public UILabel CostLabel;

    public int Enum2Int { get; private set; }

    public UISlicedSprite Background;

    public UISprite ItemSprite;

    public UILocalize LabelName;

    public UIFilledSprite UpgradeLevel;

    public GameObject UpgradeParent;

    private bool pressed;

    private bool dragged;

    /// <summary>
    /// Decides whether SetAsBought may overwrite the cost label; only consumables get the "Buyed"
    /// text.
    /// </summary>
    private bool isUpgradable = false;

    private TabGridContainer parent;

    public override void Init() {}

    public void SetAsBought()
    {
        if (!isUpgradable)
            CostLabel.text = Localization.instance.Get("Buyed");
    }

    public void SetInfoUpgradable(TabGridContainer parent, string keyName, bool bought, int cost, float upgradeLevel, int iEnumValue)
    {
        // The sprite name is built from the key, so key "x" uses sprite "x_icon".
        SetInfoUpgradable(parent, keyName, keyName + "_icon", bought, cost, upgradeLevel, iEnumValue);
    }

    public void SetInfoUpgradable(TabGridContainer parent, string keyName, string spriteName, bool bought, int cost, float upgradeLevel, int iEnumValue)
    {
        isUpgradable = true;
        this.parent = parent;
        Enum2Int = iEnumValue;
            
        LabelName.Key = keyName;
            
        // Only one of the two parts survives. A bought item keeps the upgrade part, and an
        // unbought item keeps the buy part.
        if (bought)
            Destroy(BuyParent);
        else
            Destroy(UpgradeParent);

        CostLabel.text = cost.ToString();

        ItemSprite.spriteName = spriteName;

        // fillAmount is a fraction, so upgradeLevel is expected to be in the range 0 to 1.
        UpgradeLevel.fillAmount = upgradeLevel;
    }

    public void SetInfoConsumable(TabGridContainer parent, string spriteName, string keyName, int cost, int iEnumValue, bool real = false, bool discount = false)
    {
        isUpgradable = false;
        this.parent = parent;
        Enum2Int = iEnumValue;

        LabelName.Key = keyName;

        Destroy(UpgradeParent);

        // A cost of int.MinValue shows the "Buyed" text instead of a price. Otherwise real prices
        // get a "$" prefix, so cost 5 shows "$5" when real and "5" when not.
        CostLabel.text = cost == int.MinValue ? Localization.instance.Get("Buyed") : (real ? "$" : string.Empty) + cost;

        if (discount)
        {
            Background.spriteName = "btn_shopItemBack_Gold";
        }
        
        ItemSprite.spriteName = spriteName;
    }


    public void OnClick()
    {
        // Clicks are dropped while dragged is set, so releasing the press after a drag does not
        // count as a purchase click.
        if (!dragged)
            parent.ChildClicked(this);
    }

    void Update()
    {
        // dragged stays true for the whole press and is cleared on the first Update after the
        // press is released.
        if (!pressed)
            dragged = false;
    }

    void OnPress(bool press)
    {
        pressed = press;
    }

    void OnDrag(Vector2 delta)
    {
        dragged = true;
        // Passes the delta on to the ancestors so that one of them handling OnDrag still receives
        // it. DontRequireReceiver keeps the call from complaining when no ancestor handles it.
        if (Transform.parent != null)
            Transform.parent.SendMessageUpwards("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
    }
}
