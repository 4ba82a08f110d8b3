namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.ReadAllLines(string, Encoding) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_ReadAllLines32
	{
		/// <summary>
		/// A delegate to the ReadAllLines method
		/// </summary>
        public static FuncEx<string, Encoding, string[]> wrapper =
            typeof(File).GetMethod("ReadAllLines", new Type[] { typeof(string), typeof(Encoding) })
                .CreateDelegate(typeof(FuncEx<string, Encoding, string[]>)) as FuncEx<string, Encoding, string[]>;

		/// <summary>
		/// A method to replace the ReadAllLines method with.
		/// </summary>
        public static FuncEx<string, Encoding, string[]> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("ReadAllLines",
            new Type[] { typeof(string), typeof(Encoding) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.ReadAllLines(string, Encoding) "/> method
		/// </summary>
        public static string[] Execute(string path, Encoding encoding)
		{
			// The lookups name (string, Encoding), so mocking the single-argument ReadAllLines
			// does not affect this overload, and vice versa.
			if (Bindings.IsMocked(methodInfo))
			{
				// encoding is forwarded without a null check. Whatever the chosen delegate does
				// with it applies.
				return injectedAction(path, encoding);
			}

			// Unmocked calls always reach the real File method.
			return wrapper(path, encoding);
		}
	}
}
