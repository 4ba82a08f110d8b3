namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.ReadAllText(string) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_ReadAllText33
	{
		/// <summary>
		/// A delegate to the ReadAllText method
		/// </summary>
        public static FuncEx<string, string> wrapper =
            typeof(File).GetMethod("ReadAllText", new Type[] { typeof(string) })
                .CreateDelegate(typeof(FuncEx<string, string>)) as FuncEx<string, string>;

		/// <summary>
		/// A method to replace the ReadAllText method with.
		/// </summary>
        public static FuncEx<string, string> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("ReadAllText",
            new Type[] { typeof(string) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.ReadAllText(string) "/> method
		/// </summary>
        public static string Execute(string path)
		{
			// methodInfo names the single-argument ReadAllText overload. Mocking the Encoding
			// overload is checked separately.
			if (Bindings.IsMocked(methodInfo))
			{
				// injectedAction starts as wrapper, so a mock with no replacement still returns
				// the real file contents.
				return injectedAction(path);
			}

			// This path ignores injectedAction entirely.
			return wrapper(path);
		}
	}
}
