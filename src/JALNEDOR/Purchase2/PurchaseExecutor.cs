/*
 * Carries out one in-app purchase through Unity IAP and has the game server verify it. The
 * constructor initializes Unity Purchasing with only this product and itself as listener.
 * OnInitialized starts the purchase, ProcessPurchase captures the store result, and Purchase posts
 * the receipt to the server. The server status decides between the success and failure callbacks,
 * and only success confirms the pending transaction with the store.
 */
namespace JALNEDOR.Purchase2
{
    using JALNEDOR.Json;
    using System;
    using UnityEngine;
    using UnityEngine.Purchasing;

    /// <summary>
    /// CS側が実装する内容
    /// 課金機能の制御
    /// </summary>
    public class PurchaseExecutor : IStoreListener
    {
        /// <summary>
        /// Null until OnInitialized runs; ProcessPurchase uses it to tell whether initialization
        /// has finished.
        /// </summary>
        public IStoreController StoreController;

        private Action<PurchaseExecutor> _success;

        private Action<PurchaseExecutor> _failure;

        public PurchaseExecutor(
            string generateId,
            string productId,
            ProductType productType,
            Action<PurchaseExecutor> success,
            Action<PurchaseExecutor> failure
        )
        {
            GenerateId = generateId;
            ProductId = productId;
            _success = success;
            _failure = failure;
            StandardPurchasingModule module = StandardPurchasingModule.Instance();
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
            builder.AddProduct(ProductId, productType);
            // Each executor initializes Unity Purchasing again with only its own product.
            UnityPurchasing.Initialize(this, builder);
        }

        public string GenerateId { get; private set; }

        public string ProductId { get; private set; }

        public PurchaseEventArgs PurchaseEventArgs { get; private set; }

        public PurchaseJson PurchaseJson { get; private set; }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            PurchaseEventArgs = e;
            // If the store delivers a purchase before initialization completes, the args are kept
            // and OnInitialized sends them instead of starting a new purchase.
            if (StoreController != null)
            {
                Purchase(PurchaseEventArgs.purchasedProduct);
            }
            // Pending keeps the transaction open in the store until ConfirmPendingPurchase is
            // called after server approval.
            return PurchaseProcessingResult.Pending;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            StoreController = controller;
            // When no purchase is waiting, a new one is started for ProductId.
            if (PurchaseEventArgs == null)
            {
                StoreController.InitiatePurchase(ProductId);
                return;
            }
            Purchase(PurchaseEventArgs.purchasedProduct);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError("PurchaseExecutor.OnInitializeFailed.InitializationFailureReason : " + error.ToString());
            if (_failure != null)
            {
                _failure(this);
            }
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Debug.LogError("PurchaseExecutor.OnPurchaseFailed(Product:" + i.definition.storeSpecificId + ", PurchaseFailureReason:" + p.ToString() + ")");
            if (_failure != null)
            {
                _failure(this);
            }
        }

        private void Purchase(Product product)
        {
            // Posts the store receipt with the user id, product id, system language, app version
            // and device model; the server response drives the two handlers below.
            new JsonController<PurchaseJson>(
                Url.Purchase("Purchase"), 
                OnPurchaseServerSeccess, 
                OnPurchaseServerFailed,
                "generateId", GenerateId, 
                "productId", ProductId, 
                "language", Application.systemLanguage.ToString(), 
                "receipt", product.receipt,
                "appVer", Application.version,
                "model", SystemInfo.deviceModel
            );
        }

        private void OnPurchaseServerSeccess(PurchaseJson purchaseJson)
        {
            PurchaseJson = purchaseJson;
            PurchaseStatus purchaseStatus = PurchaseStatus.Failed;
            // A status that PurchaseStatus doesn't define stays Failed; a defined one is converted
            // to the enum.
            if (Enum.IsDefined(typeof(PurchaseStatus), purchaseJson.status))
            {
                purchaseStatus = (PurchaseStatus)Enum.ToObject(typeof(PurchaseStatus), purchaseJson.status);
                Debug.Log("OnPurchaseServerSeccess.StoreController.ConfirmPendingPurchase : " + purchaseStatus);
            }
            else
            {
                Debug.Log("OnPurchaseServerSeccess.StoreController.ConfirmPendingPurchase : " + purchaseJson.status);
            }

            switch (purchaseStatus)
            {
                // Purchased and Tester both count as success: the success callback runs, then the
                // transaction is confirmed.
                case PurchaseStatus.Purchased:
                case PurchaseStatus.Tester:
                    if (_success != null)
                    {
                        _success(this);
                    }
                    break;

                // Any other status calls failure and returns before ConfirmPendingPurchase, so the
                // transaction stays pending.
                default:
                    if (_failure != null)
                    {
                        _failure(this);
                    }
                    return;
            }
            StoreController.ConfirmPendingPurchase(PurchaseEventArgs.purchasedProduct);
        }

        /// <summary>
        /// A transport or JSON failure also leaves the transaction unconfirmed.
        /// </summary>
        private void OnPurchaseServerFailed()
        {
            Debug.LogError("PurchaseExecutor.OnPurchaseServerFailed");
            if (_failure != null)
            {
                _failure(this);
            }
        }
    }
}
