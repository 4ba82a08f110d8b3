namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.GetLastWriteTimeUtc(string) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_GetLastWriteTimeUtc
	{
		/// <summary>
		/// A delegate to the GetLastWriteTimeUtc method
		/// </summary>
        public static FuncEx<string, DateTime> wrapper =
            typeof(File).GetMethod("GetLastWriteTimeUtc", new Type[] { typeof(string) })
                .CreateDelegate(typeof(FuncEx<string, DateTime>)) as FuncEx<string, DateTime>;

		/// <summary>
		/// A method to replace the GetLastWriteTimeUtc method with.
		/// </summary>
        public static FuncEx<string, DateTime> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("GetLastWriteTimeUtc",
            new Type[] { typeof(string) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.GetLastWriteTimeUtc(string) "/> method
		/// </summary>
        public static DateTime Execute(string path)
		{
			// GetLastWriteTime has the same signature, so both lookups here must keep the Utc name
			// to stay on this method.
			if (Bindings.IsMocked(methodInfo))
			{
				// No conversion is applied to the returned DateTime; a replacement must supply a
				// UTC value.
				return injectedAction(path);
			}

			// A replacement left assigned is never reached here.
			return wrapper(path);
		}
	}
}
