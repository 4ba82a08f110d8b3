using System;

namespace Telerik.JustMock
{
	/// <summary>
	/// Marks a class for mocking; the attribute carries no data.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class MockClassAttribute : Attribute
	{
	}
}
