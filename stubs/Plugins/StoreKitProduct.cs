// Stand-in for the iOS store kit plugin (prime31 StoreKit, not the plugin): StoreKitProduct.
public class StoreKitProduct
{
    public string productIdentifier;
}
