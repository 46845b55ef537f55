// Stand-in for Unity IAP (UnityEngine.Purchasing.StandardPurchasingModule): its store is the stand-in store (StandInStore).
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }
}
