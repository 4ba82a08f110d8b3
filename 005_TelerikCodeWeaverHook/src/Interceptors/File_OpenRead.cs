namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.OpenRead(string) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_OpenRead
	{
		/// <summary>
		/// A delegate to the OpenRead method
		/// </summary>
        public static FuncEx<string, FileStream> wrapper =
            typeof(File).GetMethod("OpenRead", new Type[] { typeof(string) })
                .CreateDelegate(typeof(FuncEx<string, FileStream>)) as FuncEx<string, FileStream>;

		/// <summary>
		/// A method to replace the OpenRead method with.
		/// </summary>
        public static FuncEx<string, FileStream> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("OpenRead",
            new Type[] { typeof(string) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.OpenRead(string) "/> method
		/// </summary>
        public static FileStream Execute(string path)
		{
			// The check runs on every call, so arranging a mock affects only later opens.
			if (Bindings.IsMocked(methodInfo))
			{
				// injectedAction starts as wrapper, so a mock with no replacement still opens the
				// real file. The returned stream is never disposed here.
				return injectedAction(path);
			}

			// The caller owns the real FileStream and must close it.
			return wrapper(path);
		}
	}
}
