namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Security.AccessControl;
    using System.ComponentModel;

	/// <summary>
    /// Redirects a <see cref="System.IO.File.GetAccessControl(string, AccessControlSections) "/> call with concrete implementation
    /// when the hook is injected.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class File_GetAccessControl14
	{
		/// <summary>
		/// A delegate to the GetAccessControl method
		/// </summary>
		public static FuncEx<string, AccessControlSections, FileSecurity> wrapper =
            typeof(File).GetMethod("GetAccessControl", new Type[] { typeof(string), typeof(AccessControlSections) })
                .CreateDelegate(typeof(FuncEx<string, AccessControlSections, FileSecurity>)) as FuncEx<string, AccessControlSections, FileSecurity>;

		/// <summary>
		/// A method to replace the GetAccessControl method with.
		/// </summary>
		public static FuncEx<string, AccessControlSections, FileSecurity> injectedAction = wrapper;

		/// <summary>
		/// The intercepted method.
		/// </summary>
		public static MethodInfo methodInfo = typeof(File).GetMethod("GetAccessControl",
            new Type[] { typeof(string), typeof(AccessControlSections) });

		/// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.GetAccessControl(string, AccessControlSections) "/> method
		/// </summary>
		public static FileSecurity Execute(string path, AccessControlSections includeSections)
		{
			// Mocking is checked on every call, so arranging or clearing a mock affects the next
			// call. methodInfo and wrapper each look up the (string, AccessControlSections)
			// overload, and the two lookups must stay matched.
			if (Bindings.IsMocked(methodInfo))
			{
				// injectedAction starts equal to wrapper, so a mocked method with no replacement
				// assigned still reads the real access control.
				return injectedAction(path, includeSections);
			}

			// The fallback calls wrapper, not injectedAction, so a replacement left assigned is
			// never reached once the method is no longer mocked.
			return wrapper(path, includeSections);
		}
	}
}
