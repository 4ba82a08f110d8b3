namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.OpenWrite(string) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_OpenWrite
	{
		/// <summary>
		/// A delegate to the OpenWrite method
		/// </summary>
        public static FuncEx<string, FileStream> wrapper =
            typeof(File).GetMethod("OpenWrite", new Type[] { typeof(string) })
                .CreateDelegate(typeof(FuncEx<string, FileStream>)) as FuncEx<string, FileStream>;

		/// <summary>
		/// A method to replace the OpenWrite method with.
		/// </summary>
        public static FuncEx<string, FileStream> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("OpenWrite",
            new Type[] { typeof(string) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.OpenWrite(string) "/> method
		/// </summary>
        public static FileStream Execute(string path)
		{
			// Mocking is checked before the file is touched, so a mocked call opens nothing unless
			// injectedAction is still wrapper.
			if (Bindings.IsMocked(methodInfo))
			{
				// The stream is passed back unchanged. The caller owns it.
				return injectedAction(path);
			}

			// The real OpenWrite creates or opens the file; the caller must close the stream.
			return wrapper(path);
		}
	}
}
