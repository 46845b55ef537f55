// Stand-in for Unity IAP (UnityEngine.Purchasing.UnityPurchasing): initializes the stand-in store at once.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }
}
