/*
 * Declares a class marked for both MSTest and JustMock's MockClass attribute.
 */
using System.Linq.Expressions;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Telerik.JustMock;

namespace JustMockTestProject4
{
  [MockClass]
  [TestClass]
  public class MSCorLibTest1
  {
  }
}
