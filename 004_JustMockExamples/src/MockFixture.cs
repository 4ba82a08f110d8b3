/*
 * An MSTest test class holding just an empty public constructor.
 */
using Telerik.JustMock;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace JustMock_Examples
{
    [TestClass]
    public class MockFixture
    {
        public MockFixture()
        {
        }
    }
}
