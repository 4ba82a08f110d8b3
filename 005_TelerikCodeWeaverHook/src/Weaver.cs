using System;

namespace Telerik.CodeWeaver.Hook
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class Weaver
	{
		/// <summary>
		/// The domain data key under which the attached profiler hands its placeholder to each
		/// application domain.
		/// </summary>
		public const string ProfilerPlaceholderKey = "6E1D3A2B-8C4F-4B7E-9A15-2F0C7D9B3E48";

		/// <summary>
		/// The profiler's placeholder: one '|'-separated line per injection in Mappings, and one per
		/// replaced method in Interceptors.
		/// </summary>
		public interface IPlaceholder
		{
			string Mappings { get; set; }

			string Interceptors { get; set; }
		}

		/// <summary>
		/// Null where no profiler is attached to this application domain.
		/// </summary>
		public static object GetProfilerPlaceholder()
		{
			return AppDomain.CurrentDomain.GetData(ProfilerPlaceholderKey);
		}
	}
}
