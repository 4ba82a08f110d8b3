namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.Open(string, FileMode, FileAccess) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_Open25
	{
		/// <summary>
		/// A delegate to the Open method
		/// </summary>
        public static FuncEx<string, FileMode, FileAccess, FileStream> wrapper =
            typeof(File).GetMethod("Open", new Type[] { typeof(string), typeof(FileMode), typeof(FileAccess) })
                .CreateDelegate(typeof(FuncEx<string, FileMode, FileAccess, FileStream>)) as FuncEx<string, FileMode, FileAccess, FileStream>;

		/// <summary>
		/// A method to replace the Open method with.
		/// </summary>
        public static FuncEx<string, FileMode, FileAccess, FileStream> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("Open",
            new Type[] { typeof(string), typeof(FileMode), typeof(FileAccess) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.Open(string, FileMode, FileAccess) "/> method
		/// </summary>
        public static FileStream Execute(string path, FileMode mode, FileAccess access)
		{
			// methodInfo must list (string, FileMode, FileAccess) exactly as wrapper does.
			// Otherwise mocking the two-argument or four-argument Open would be checked here
			// instead.
			if (Bindings.IsMocked(methodInfo))
			{
				// All three arguments are forwarded unchanged. The returned stream is not wrapped
				// or disposed here.
				return injectedAction(path, mode, access);
			}

			// Unmocked calls open the file for real. The caller must close the stream.
			return wrapper(path, mode, access);
		}
	}
}
