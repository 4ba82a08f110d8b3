using System;
using System.Linq;
using System.Reflection;

namespace Telerik.CodeWeaver.Hook.Interceptors
{
	/// <summary>
	/// <para>This class provides full Type support to the interception methods.</para>
	/// <para>Normally there is no need to be used directly.</para>
	/// <para>Usage: context = HttpContext_Current&lt;HttpContext&gt;.Execute();</para>
	/// </summary>
	/// <typeparam name="T">type containing a public static property named Current.</typeparam>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class HttpContext_Current<T>
	{
		internal static FuncEx<T> wrapper, injectedAction;
		internal static System.Reflection.MethodInfo methodInfo;

		static HttpContext_Current()
		{
			// The getter is looked up once per closed type T and reused by every Execute call; a T
			// without a public static Current property fails here, inside the type initializer.
			methodInfo = typeof(T).GetProperty("Current").GetGetMethod();
			// Both delegates start as the real getter, so mocking changes behaviour only once
			// injectedAction is replaced.
			injectedAction = wrapper = Delegate.CreateDelegate(typeof(FuncEx<T>), typeof(T).GetProperty("Current").GetGetMethod()) as FuncEx<T>;
		}

		/// <summary>
		/// Intercepts a static method call by calling an injected method
		/// </summary>
		/// <returns></returns>
		public static T Execute()
		{
			// The lookup uses the getter's MethodInfo as the key, so a mock must be registered
			// against this exact getter to take effect.
			if (Bindings.IsMocked(methodInfo))
			{
				// if current method was mocked then calls the injected delegate;
				return injectedAction();
			}

			// call the original method
			return wrapper();
		}
	}

	/// <summary>
	/// <para>This class encapsulates the common naming convention of implementing interception with one method.</para>
	/// <para>Normally there is no need to be used directly.</para>
	/// <para>Usage: context = HttpContext_Current.Execute();</para>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class HttpContext_Current
	{
		private static readonly Type context;

		static HttpContext_Current()
		{
			// Takes the loaded assembly named System.Web; if none is loaded yet, it is loaded here.
			Assembly systemWeb = AppDomain.CurrentDomain.GetAssemblies().Where(x => x.GetName().Name == "System.Web").FirstOrDefault()
				?? Assembly.Load("System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

			context = systemWeb.GetType("System.Web.HttpContext");
		}

		/// <summary>
		/// Intercepts a static method call by calling an injected method
		/// </summary>
		/// <returns></returns>
		public static object Execute()
		{
			// Forwards to the generic version closed over HttpContext, so its cached getter and
			// delegates are shared with direct generic callers.
			return typeof(HttpContext_Current<>).MakeGenericType(context).GetMethod("Execute").Invoke(null, null);
		}
	}
}
