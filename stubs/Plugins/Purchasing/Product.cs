// Stand-in for Unity IAP (UnityEngine.Purchasing.Product): a store product and, once paid, its receipt.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(ProductDefinition definition, string receipt)
        {
            this.definition = definition;
            this.receipt = receipt;
        }

        public ProductDefinition definition { get; private set; }
        public string receipt { get; private set; }
    }
}
