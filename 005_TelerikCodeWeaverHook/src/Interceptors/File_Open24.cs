namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.Open(string, FileMode) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_Open24
	{
		/// <summary>
		/// A delegate to the Open method
		/// </summary>
        public static FuncEx<string, FileMode, FileStream> wrapper =
            typeof(File).GetMethod("Open", new Type[] { typeof(string), typeof(FileMode) })
                .CreateDelegate(typeof(FuncEx<string, FileMode, FileStream>)) as FuncEx<string, FileMode, FileStream>;

		/// <summary>
		/// A method to replace the Open method with.
		/// </summary>
        public static FuncEx<string, FileMode, FileStream> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("Open",
            new Type[] { typeof(string), typeof(FileMode) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.Open(string, FileMode) "/> method
		/// </summary>
        public static FileStream Execute(string path, FileMode mode)
		{
			// The Open overloads differ only in their parameter lists. methodInfo and wrapper both
			// use (string, FileMode) and must stay matched.
			if (Bindings.IsMocked(methodInfo))
			{
				// The stream from the replacement is handed to the caller as is. This class never
				// disposes it.
				return injectedAction(path, mode);
			}

			// The caller owns the returned FileStream and is responsible for closing it.
			return wrapper(path, mode);
		}
	}
}
