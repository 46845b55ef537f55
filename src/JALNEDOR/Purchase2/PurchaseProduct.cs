/*
 * Loads the server's product list, then initializes Unity IAP with those products and reports the
 * outcome through one of two callbacks. The constructor sends the request. On success, ProductList
 * is kept, each product is added to the builder, and this object becomes the store listener.
 * OnInitialized reads ProductList again to attach each store product, so it depends on that
 * earlier step. A failed request or a failed store setup calls the failure callback instead.
 */
namespace JALNEDOR.Purchase2
{
    using JALNEDOR.Json;
    using System;
    using UnityEngine;
    using UnityEngine.Purchasing;

    /// <summary>
    /// CS側が実装する内容
    /// 商品情報の取得(サーバの商品リストとストアの商品)
    /// </summary>
    public class PurchaseProduct : IStoreListener
    {
        /// <summary>
        /// Gets this object after the store is initialized; may be null.
        /// </summary>
        private Action<PurchaseProduct> _success;

        /// <summary>
        /// Gets this object when the list request or the store initialization fails; may be null.
        /// </summary>
        private Action<PurchaseProduct> _failure;

        public PurchaseProduct(Action<PurchaseProduct> success, Action<PurchaseProduct> failure)
        {
            _success = success;
            _failure = failure;
            new JsonController<ProductJson>(Url.Purchase("GetProductList"), OnGetProductListSuccess, OnGetProductListFailed);
        }

        /// <summary>
        /// 商品リスト(サーバの順、productはストア初期化後に設定)
        /// </summary>
        public ProductDto[] ProductList { get; private set; }

        private void OnGetProductListSuccess(ProductJson productJson)
        {
            ProductList = productJson.productList;
            StandardPurchasingModule module = StandardPurchasingModule.Instance();
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
            for (int i = 0, max = ProductList.Length; i < max; i++)
            {
                // The server's numeric type is cast straight to ProductType, so its numbers must
                // follow that enum's order.
                builder.AddProduct(ProductList[i].productId, (ProductType)ProductList[i].productType);
            }
            // Success is reported from OnInitialized once the store knows the products.
            UnityPurchasing.Initialize(this, builder);
        }

        private void OnGetProductListFailed()
        {
            Debug.LogError("PurchaseProduct.OnGetProductListFailed");
            if (_failure != null)
            {
                _failure(this);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            for (int i = 0, max = ProductList.Length; i < max; i++)
            {
                // WithID gives null for an id the store does not know, which leaves that entry's
                // product unset.
                ProductList[i].product = controller.products.WithID(ProductList[i].productId);
            }
            if (_success != null)
            {
                _success(this);
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError("PurchaseProduct.OnInitializeFailed.InitializationFailureReason : " + error.ToString());
            if (_failure != null)
            {
                _failure(this);
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Purchases are verified by PurchaseExecutor, so the transaction is left pending here.
            return PurchaseProcessingResult.Pending;
        }

        /// <summary>
        /// Only logs; neither callback runs for a failed purchase.
        /// </summary>
        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Debug.LogError("PurchaseProduct.OnPurchaseFailed(Product:" + i.definition.storeSpecificId + ", PurchaseFailureReason:" + p.ToString() + ")");
        }
    }
}
