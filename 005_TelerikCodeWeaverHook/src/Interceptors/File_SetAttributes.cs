namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Redirects a <see cref="System.IO.File.SetAttributes(string, FileAttributes) "/> call with concrete implementation
    /// when the hook is injected.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_SetAttributes
    {
        /// <summary>
        /// A delegate to the SetAttributes method
        /// </summary>
        public static ActionEx2<string, FileAttributes> wrapper = 
            typeof(File).GetMethod("SetAttributes", new Type[] { typeof(string), typeof(FileAttributes) })
                .CreateDelegate(typeof(ActionEx2<string, FileAttributes>)) as ActionEx2<string, FileAttributes>;

        /// <summary>
        /// A method to replace the SetAttributes method with.
        /// </summary>
        public static ActionEx2<string, FileAttributes> injectedAction = wrapper;

        /// <summary>
        /// The intercepted method.
        /// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("SetAttributes",
            new Type[] { typeof(string), typeof(FileAttributes) });

        /// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.SetAttributes(string, FileAttributes) "/> method
        /// </summary>
        public static void Execute(string path, FileAttributes fileAttributes)
        {
            // Mocking is checked per call, before the file is touched. A mock arranged partway
            // through affects only later calls.
            if (Bindings.IsMocked(methodInfo))
            {
                // The attribute flags are forwarded unchanged; no masking or validation happens
                // here.
                injectedAction(path, fileAttributes);
                // Without this return the real SetAttributes would also run, so a mocked call
                // would still change the file's attributes.
                return;
            }

            // Unmocked calls always reach the real method, regardless of injectedAction.
            wrapper(path, fileAttributes);
        }
    }
}
