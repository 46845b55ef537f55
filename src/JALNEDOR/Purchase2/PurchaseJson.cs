namespace JALNEDOR.Purchase2
{
    using JALNEDOR.Json;
    using System;

    [Serializable]
    public class PurchaseJson : JsonBase
    {
        public string transactionId;

        public string productId;

        /// <summary>
        /// Pending = 0,
        /// Purchased,
        /// Failed,
        /// ApplePurchaseExpired,
        /// AppleRenewNotFinished,
        /// AppleRenewFinished,
        /// GooglePurchaseExpired,
        /// Tester,
        /// </summary>
        public int status = -1;
    }
}
