/*
 * An exception type that only carries the message given to its constructor.
 */
using System;

namespace Telerik.CodeWeaver.Hook
{
    public class JustMockExpiredException : Exception
    {
        public JustMockExpiredException(string msg) : 
            base(msg)
        {
            
        }
    }
}
