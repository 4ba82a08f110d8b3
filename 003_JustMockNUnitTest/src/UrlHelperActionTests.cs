namespace JustMockNUnit.Test
{
    using NUnit.Framework;
    using System.IO;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Routing;
   

    [TestFixture]
    public class UrlHelperActionTests
    {
        [Test]
        public  void TestMethod1()
        {
            // The helper is built on a request for the site's root, with the default route arranged.
            var routes = new RouteCollection();
            routes.MapRoute("Default", "{controller}/{action}");
            var httpContext = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null)));
            var urlHelper = new UrlHelper(new RequestContext(httpContext, new RouteData()), routes);

            string url = urlHelper.Action("index", "home");
            Assert.AreEqual("/home/index",url);

        }
    }
}
