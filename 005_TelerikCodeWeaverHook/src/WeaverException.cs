/*
 * Exception type carrying the hook's own failure messages, such as conflicting binding.
 */
using System;

namespace Telerik.CodeWeaver.Hook
{
	public class WeaverException : Exception
	{
		public WeaverException(string message) :
			base(message)
		{
		}
	}
}
