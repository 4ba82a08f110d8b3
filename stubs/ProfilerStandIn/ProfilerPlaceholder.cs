// Stand-in for the native CLR profiler that hosts the hook. It is no profiler: it rewrites no
// code. It only holds the placeholder whose Mappings and Interceptors lines the hook writes, and
// hands it to the application domain as the profiler would.
using System;
using Telerik.CodeWeaver.Hook;

namespace ProfilerStandIn
{
	public sealed class ProfilerPlaceholder : Weaver.IPlaceholder
	{
		public string Mappings { get; set; }

		public string Interceptors { get; set; }

		/// <summary>
		/// Hands a new, empty placeholder to the current application domain.
		/// </summary>
		public static ProfilerPlaceholder Attach()
		{
			var placeholder = new ProfilerPlaceholder();
			AppDomain.CurrentDomain.SetData(Weaver.ProfilerPlaceholderKey, placeholder);
			return placeholder;
		}
	}
}
