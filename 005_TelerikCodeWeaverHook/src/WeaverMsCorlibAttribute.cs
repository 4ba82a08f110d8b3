using System;

namespace Telerik.CodeWeaver.Hook
{
	/// <summary>
	/// WeaverMsCorlibAttribute will indicate Code Weaver to weave the mscorlib assembly for the current assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class WeaverMsCorlibAttribute : Attribute
	{
		/// <summary>
		/// Marker only; the attribute carries no data and can be placed once per class.
		/// </summary>
		public WeaverMsCorlibAttribute()
		{
		}
	}
}
