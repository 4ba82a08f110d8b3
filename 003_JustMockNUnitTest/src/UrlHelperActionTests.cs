namespace JustMockNUnit.Test
{
    using NUnit.Framework;
    using System.Web.Mvc;
   

    [TestFixture]
    public class UrlHelperActionTests
    {
        [Test]
        public  void TestMethod1()
        {
            // The double is built without a request context, and no call on it is arranged here.
            var urlHelper = Telerik.JustMock.Mock.Create<UrlHelper>();

            string url = urlHelper.Action("index", "home");
            Assert.AreEqual("/home/index",url);

        }
    }
}
