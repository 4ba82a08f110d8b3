namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.ReadAllBytes(string) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_ReadAllBytes
	{
		/// <summary>
		/// A delegate to the ReadAllBytes method
		/// </summary>
        public static FuncEx<string, byte[]> wrapper =
            typeof(File).GetMethod("ReadAllBytes", new Type[] { typeof(string) })
                .CreateDelegate(typeof(FuncEx<string, byte[]>)) as FuncEx<string, byte[]>;

		/// <summary>
		/// A method to replace the ReadAllBytes method with.
		/// </summary>
        public static FuncEx<string, byte[]> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("ReadAllBytes",
            new Type[] { typeof(string) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.ReadAllBytes(string) "/> method
		/// </summary>
        public static byte[] Execute(string path)
		{
			// The check runs per call, so a mock arranged partway through a test affects only
			// later reads.
			if (Bindings.IsMocked(methodInfo))
			{
				// The array from the replacement goes straight to the caller; this class does not
				// copy it.
				return injectedAction(path);
			}

			// Unmocked calls read the real file, whatever injectedAction holds.
			return wrapper(path);
		}
	}
}
