/*
 * Server response carrying the product array next to the shared status fields.
 */
namespace JALNEDOR.Purchase2
{
    using JALNEDOR.Json;
    using System;

    [Serializable]
    public class ProductJson : JsonBase
    {
        public ProductDto[] productList;
    }
}
