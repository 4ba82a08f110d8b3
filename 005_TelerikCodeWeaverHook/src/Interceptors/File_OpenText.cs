namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.OpenText(string) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_OpenText
	{
		/// <summary>
		/// A delegate to the OpenText method
		/// </summary>
        public static FuncEx<string, StreamReader> wrapper =
            typeof(File).GetMethod("OpenText", new Type[] { typeof(string) })
                .CreateDelegate(typeof(FuncEx<string, StreamReader>)) as FuncEx<string, StreamReader>;

		/// <summary>
		/// A method to replace the OpenText method with.
		/// </summary>
        public static FuncEx<string, StreamReader> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("OpenText",
            new Type[] { typeof(string) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.OpenText(string) "/> method
		/// </summary>
        public static StreamReader Execute(string path)
		{
			// methodInfo and wrapper are separate lookups of OpenText(string) and must name the
			// same method.
			if (Bindings.IsMocked(methodInfo))
			{
				// The reader from the replacement is returned as is. This class neither wraps nor
				// closes it.
				return injectedAction(path);
			}

			// Unmocked, the real StreamReader is returned; closing it is the caller's job.
			return wrapper(path);
		}
	}
}
