// Stand-in for Unity IAP (UnityEngine.Purchasing.ConfigurationBuilder): collects the products a store is to sell.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }
}
