namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Security.AccessControl;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.GetAccessControl(string) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_GetAccessControl15
	{
		/// <summary>
		/// A delegate to the GetAccessControl method
		/// </summary>
		public static FuncEx<string, FileSecurity> wrapper =
            typeof(File).GetMethod("GetAccessControl", new Type[] { typeof(string) })
                .CreateDelegate(typeof(FuncEx<string, FileSecurity>)) as FuncEx<string, FileSecurity>;

		/// <summary>
		/// A method to replace the GetAccessControl method with.
		/// </summary>
		public static FuncEx<string, FileSecurity> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
		public static MethodInfo methodInfo = typeof(File).GetMethod("GetAccessControl",
            new Type[] { typeof(string) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.GetAccessControl(string) "/> method
		/// </summary>
		public static FileSecurity Execute(string path)
		{
			// methodInfo looks up the single-string overload separately from wrapper. Both
			// parameter lists must stay identical, or the mock check and the real call refer to
			// different overloads.
			if (Bindings.IsMocked(methodInfo))
			{
				// Until a replacement is assigned, this is the same delegate as wrapper.
				return injectedAction(path);
			}

			// Unmocked calls always reach the real File method, whatever injectedAction holds.
			return wrapper(path);
		}
	}
}
