/*
 * Purchase verification results as numbers from 0; in declaration order, Purchased is 1 and Failed
 * is 2.
 */
namespace JALNEDOR.Purchase2
{
    /// <summary>
    /// サーバの購入検証結果(PurchaseJson.status)
    /// </summary>
    public enum PurchaseStatus
    {
        Pending = 0,
        Purchased,
        Failed,
        ApplePurchaseExpired,
        AppleRenewNotFinished,
        AppleRenewFinished,
        GooglePurchaseExpired,
        Tester,
    }
}
