// Stand-in for Unity IAP (UnityEngine.Purchasing.PurchaseFailureReason): the one reason the stand-in store gives.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }
}
