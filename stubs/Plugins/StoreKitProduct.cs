// Stand-in for the iOS store kit plugin (not the plugin): StoreKitProduct.
public class StoreKitProduct
{
    public string productIdentifier;
}
