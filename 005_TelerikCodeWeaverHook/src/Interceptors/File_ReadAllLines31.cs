namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.ReadAllLines(string) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_ReadAllLines31
	{
		/// <summary>
		/// A delegate to the ReadAllLines method
		/// </summary>
        public static FuncEx<string, string[]> wrapper =
            typeof(File).GetMethod("ReadAllLines", new Type[] { typeof(string) })
                .CreateDelegate(typeof(FuncEx<string, string[]>)) as FuncEx<string, string[]>;

		/// <summary>
		/// A method to replace the ReadAllLines method with.
		/// </summary>
        public static FuncEx<string, string[]> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("ReadAllLines",
            new Type[] { typeof(string) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.ReadAllLines(string) "/> method
		/// </summary>
        public static string[] Execute(string path)
		{
			// methodInfo names the single-argument ReadAllLines overload, matching wrapper. The
			// Encoding overload is intercepted separately.
			if (Bindings.IsMocked(methodInfo))
			{
				// injectedAction starts as wrapper, so mocking with no replacement still reads the
				// real file. The array is returned uncopied.
				return injectedAction(path);
			}

			// A replacement left assigned is never reached here.
			return wrapper(path);
		}
	}
}
