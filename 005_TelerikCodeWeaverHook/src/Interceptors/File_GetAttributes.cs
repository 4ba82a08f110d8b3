namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.GetAttributes(string) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_GetAttributes
	{
		/// <summary>
		/// A delegate to the GetAttributes method
		/// </summary>
        public static FuncEx<string, FileAttributes> wrapper =
            typeof(File).GetMethod("GetAttributes", new Type[] { typeof(string) })
                .CreateDelegate(typeof(FuncEx<string, FileAttributes>)) as FuncEx<string, FileAttributes>;

		/// <summary>
		/// A method to replace the GetAttributes method with.
		/// </summary>
        public static FuncEx<string, FileAttributes> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("GetAttributes",
            new Type[] { typeof(string) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.GetAttributes(string) "/> method
		/// </summary>
		public static FileAttributes Execute(string path)
		{
			// The path is forwarded exactly as given, with no null check or normalisation here.
			// Argument errors come from whichever delegate runs.
			if (Bindings.IsMocked(methodInfo))
			{
				// injectedAction starts as wrapper, so a mock with no replacement still returns
				// the real attributes.
				return injectedAction(path);
			}

			// A leftover replacement is never called on this path.
			return wrapper(path);
		}
	}
}
