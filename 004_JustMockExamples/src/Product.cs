/*
 * Plain data record of a product: identity, name, stock count, unit description, discontinued flag
 * and category id.
 */
namespace TestCore
{
    public class Product
    {
        public int ProductID { get; set; }

        public string ProductName { get; set; }

        public int UnitsInStock { get; set; }

        public string QuantityPerUnit { get; set; }

        public bool Discontinued { get; set; }

        public int CategoryId { get; set; }
    }
}
