/*
 * An MSTest class with no test methods, only nested internal types; InternalOwner creates one
 * InternalClass and exposes it through a field and a property.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace JustMockTestProject4
{
    [TestClass]
    public class UnitTest2
    {
        internal class InternalClass
        {

            public int GetInt()
            {
                return 5;
            }

        }
        internal class InternalOwner
        {
            public int GetInt()
            {
                return 5;
            }
            public InternalClass InternalClassField = new InternalClass();


            public InternalClass InternalClassProp
            {
                // Reads the field on each call, so reassigning InternalClassField changes what
                // this returns.
                get { return this.InternalClassField; }
            }
        }
    }
}
