/*
 * Finds a product by its store product id in the list held by PurchaseProduct and starts a
 * PurchaseExecutor for it. Purchase returns true only when an executor was started; the outcome
 * arrives later through the executor's callbacks.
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
    public class PurchaseController
    {
        private PurchaseProduct _purchaseProduct;

        public PurchaseController(Action<PurchaseProduct> success, Action<PurchaseProduct> failure)
        {
            _purchaseProduct = new PurchaseProduct(success, failure);
        }

        public bool Purchase(
            string generateId, 
            string productId,
            Action<PurchaseExecutor> success, 
            Action<PurchaseExecutor> failure
        )
        {
            // Returns false while the product list is not loaded or when productId is empty.
            if (string.IsNullOrEmpty(productId) || _purchaseProduct.ProductList == null)
            {
                return false;
            }

            for (int i = 0, max = _purchaseProduct.ProductList.Length; i < max; i++)
            {
                ProductDto dto = _purchaseProduct.ProductList[i];
                if (dto == null || dto.productId != productId)
                {
                    continue;
                }

                // The first matching entry wins; its int productType is cast to Unity's
                // ProductType.
                new PurchaseExecutor(generateId, dto.productId, (ProductType)dto.productType, success, failure);
                return true;
            }
            return false;
        }
    }
}
