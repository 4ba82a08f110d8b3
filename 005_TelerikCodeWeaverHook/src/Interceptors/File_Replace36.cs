namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Redirects a <see cref="System.IO.File.Replace(string, string, string, bool) "/> call with concrete implementation
    /// when the hook is injected.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_Replace36
    {
        /// <summary>
        /// A delegate to the Replace method
        /// </summary>
        public static ActionEx2<string, string, string, bool> wrapper =
            typeof(File).GetMethod("Replace", new Type[] { typeof(string), typeof(string), typeof(string), typeof(bool) })
                .CreateDelegate(typeof(ActionEx2<string, string, string, bool>)) as ActionEx2<string, string, string, bool>;

        /// <summary>
        /// A method to replace the Replace method with.
        /// </summary>
        public static ActionEx2<string, string, string, bool> injectedAction = wrapper;

        /// <summary>
        /// The intercepted method.
        /// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("Replace",
            new Type[] { typeof(string), typeof(string), typeof(string), typeof(bool) });

        /// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.Replace(string, string, string, bool) "/> method
        /// </summary>
        public static void Execute(string sourceFileName, string destinationFileName, string destinationBackupFileName, bool ignoreMetadataErrors)
        {
            // methodInfo names the four-parameter overload with the bool. Mocking the
            // three-argument Replace does not affect this one.
            if (Bindings.IsMocked(methodInfo))
            {
                // ignoreMetadataErrors is forwarded unchanged alongside the three paths, in their
                // original order.
                injectedAction(sourceFileName, destinationFileName, destinationBackupFileName, ignoreMetadataErrors);
                // This return keeps the real File.Replace from running after the replacement.
                // Without it, a mocked call would still overwrite the destination and write the
                // backup.
                return;
            }

            // Unmocked calls always perform the real replace.
            wrapper(sourceFileName, destinationFileName, destinationBackupFileName, ignoreMetadataErrors);
        }
    }
}
