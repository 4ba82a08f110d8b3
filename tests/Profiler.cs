using System;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using ProfilerStandIn;

namespace Telerik.CodeWeaver.Hook.Tests
{
	/// <summary>
	/// Attaches the profiler stand-in once for the whole run, and does for the tests what the
	/// rewritten code would do: read a method's mapping line and call the delegate bound to it.
	/// </summary>
	[SetUpFixture]
	public class Profiler
	{
		internal static ProfilerPlaceholder Placeholder;

		[OneTimeSetUp]
		public void Attach()
		{
			Placeholder = ProfilerPlaceholder.Attach();
		}

		internal static string[] MappingLines(MethodBase method)
		{
			var prefix = new Hook.BindingKey(method.Module.ModuleVersionId, method.MetadataToken, AppDomain.CurrentDomain.Id).ToShortString() + ":";
			return (Placeholder.Mappings ?? "").Split('|').Where(line => line.StartsWith(prefix)).ToArray();
		}

		/// <summary>
		/// The Bindings key of the method's one mapping line: its first four fields.
		/// </summary>
		internal static string BindingKey(MethodBase method)
		{
			return string.Join(":", MappingLines(method).Single().Split(':').Take(4));
		}

		/// <summary>
		/// Calls the delegate bound to the method's one mapping line through its Invoke, as the
		/// rewritten method does; by-ref arguments, such as the prologue's skip flag, come back in
		/// args.
		/// </summary>
		internal static object CallInjected(MethodBase method, object[] args, params Type[] types)
		{
			var injected = Bindings.TryGetDelegate(BindingKey(method), types);
			return injected.GetType().GetMethod("Invoke").Invoke(injected, args);
		}
	}
}
