using System.Runtime.Serialization;

namespace Telerik.JustMock
{
	/// <summary>
	/// Entry point of the mocking API.
	/// </summary>
	public static class Mock
	{
		/// <summary>
		/// Builds a double of T without running any of T's constructors. Nothing is arranged on it,
		/// so a call on the double runs T's own code.
		/// </summary>
		public static T Create<T>()
		{
			return (T)FormatterServices.GetUninitializedObject(typeof(T));
		}
	}
}
