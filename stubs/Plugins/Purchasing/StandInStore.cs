// Stand-in for Unity IAP's app store (no real store here): lists the products it is given and answers
// every purchase as unpaid, unless a test's own call set PayNextPurchases; then it hands ProcessPurchase
// a paid product whose receipt the game server stand-in checks.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandInStore : IStoreController, IExtensionProvider
    {
        /// <summary>Set only by tests: purchases are paid while true.</summary>
        public static bool PayNextPurchases = false;

        /// <summary>Products whose purchase the game confirmed, in order.</summary>
        public static readonly List<Product> ConfirmedPurchases = new List<Product>();

        private IStoreListener listener;

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection(definitions.ConvertAll(d => new Product(d, null)).ToArray());
            Console.WriteLine("[IAP] StandInStore initialized: " + products.all.Length + " product(s)");
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (!PayNextPurchases)
            {
                Console.WriteLine("[IAP] InitiatePurchase " + productId + ": unpaid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            string receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + Guid.NewGuid().ToString()
                + "\",\"ProductId\":\"" + product.definition.storeSpecificId + "\",\"Payload\":\"paid\"}";
            Console.WriteLine("[IAP] InitiatePurchase " + productId + ": paid " + receipt);
            PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(new Product(product.definition, receipt)));
            Console.WriteLine("[IAP] ProcessPurchase " + productId + ": " + result);
        }

        public void ConfirmPendingPurchase(Product product)
        {
            ConfirmedPurchases.Add(product);
            Console.WriteLine("[IAP] ConfirmPendingPurchase " + product.definition.storeSpecificId + " " + product.receipt);
        }
    }
}
