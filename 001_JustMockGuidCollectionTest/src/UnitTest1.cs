/*
 * An MSTest class with no test methods, nesting stub classes: a client worker whose property
 * yields a service-area worker, whose method yields Guid collections.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Telerik.JustMock;

namespace JustMockGuidCollectionTest
{
    [TestClass]
    public class UnitTest1
    {
        public UnitTest1()
        {
        }

        public class CALLEVIAClientWorker
        {
            public ServiceAreaWorker ServiceAreaWorker
            {
                get
                {
                    return null;
                }
            }
        }

        public class ServiceAreaWorker
        {
            /// <summary>
            /// objectIds is ignored and null comes back rather than an empty collection, so callers
            /// must null-check before enumerating.
            /// </summary>
            public ICollection<Guid> GetServiceAreaUserGuids(long objectIds)
            {
                return null;
            }
        }
    }

}
