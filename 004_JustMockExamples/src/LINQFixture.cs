/*
 * An MSTest test class that builds a fixed in-memory list of Product records as sample data.
 */
using System.Collections.Generic;
using Telerik.JustMock;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestCore;

namespace JustMock_Examples
{
    [TestClass]
    public class LINQFixture
    {
        /// <summary>
        /// Builds a new list on each call with IDs 1 to 3; products 2 and 3 are discontinued and in
        /// category 1, and product 3 has no stock.
        /// </summary>
        private List<Product> GetProductLists()
        {
            List<Product> products = new List<Product> {
            new Product { ProductID = 1, ProductName = "test product", UnitsInStock = 3, QuantityPerUnit = "1" },
            new Product { ProductID = 2, ProductName = "Foo stuff", UnitsInStock = 50, QuantityPerUnit = "1", Discontinued=true, CategoryId=1 },
            new Product { ProductID = 3, ProductName = "More Stuff", UnitsInStock = 0, QuantityPerUnit = "1" , Discontinued=true, CategoryId=1},
        };
            return products;
        }
    }
}
