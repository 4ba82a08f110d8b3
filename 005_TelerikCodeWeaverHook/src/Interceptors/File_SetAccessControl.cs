namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Security.AccessControl;
    using System.ComponentModel;

    /// <summary>
    /// Redirects a <see cref="System.IO.File.SetAccessControl(string, FileSecurity) "/> call with concrete implementation
    /// when the hook is injected.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_SetAccessControl
    {
        /// <summary>
        /// A delegate to the SetAccessControl method
        /// </summary>
        public static ActionEx2<string, FileSecurity> wrapper = 
            typeof(File).GetMethod("SetAccessControl", new Type[] { typeof(string), typeof(FileSecurity) })
                .CreateDelegate(typeof(ActionEx2<string, FileSecurity>)) as ActionEx2<string, FileSecurity>;

        /// <summary>
        /// A method to replace the SetAccessControl method with.
        /// </summary>
        public static ActionEx2<string, FileSecurity> injectedAction = wrapper;

        /// <summary>
        /// The intercepted method.
        /// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("SetAccessControl",
            new Type[] { typeof(string), typeof(FileSecurity) });

        /// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.SetAccessControl(string, FileSecurity) "/> method
        /// </summary>
        public static void Execute(string path, FileSecurity fileSecurity)
        {
            // The check comes before any access control is written, so a mocked call changes
            // nothing on disk unless injectedAction is still wrapper.
            if (Bindings.IsMocked(methodInfo))
            {
                // fileSecurity is passed as the same reference the caller gave; no copy is made
                // here, so a replacement sees the caller's object.
                injectedAction(path, fileSecurity);
                // Without this return the real SetAccessControl would also apply the security
                // after the replacement.
                return;
            }

            // Unmocked calls always write real access control.
            wrapper(path, fileSecurity);
        }
    }
}
