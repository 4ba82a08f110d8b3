namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Redirects a <see cref="System.IO.File.SetCreationTimeUtc(string, DateTime) "/> call with concrete implementation
    /// when the hook is injected.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_SetCreationTimeUtc
    {
        /// <summary>
        /// A delegate to the SetCreationTimeUtc method
        /// </summary>
        public static ActionEx2<string, DateTime> wrapper = 
            typeof(File).GetMethod("SetCreationTimeUtc", new Type[] { typeof(string), typeof(DateTime) })
                .CreateDelegate(typeof(ActionEx2<string, DateTime>)) as ActionEx2<string, DateTime>;

        /// <summary>
        /// A method to replace the SetCreationTimeUtc method with.
        /// </summary>
        public static ActionEx2<string, DateTime> injectedAction = wrapper;

        /// <summary>
        /// The intercepted method.
        /// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("SetCreationTimeUtc",
            new Type[] { typeof(string), typeof(DateTime) });

        /// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.SetCreationTimeUtc(string, DateTime) "/> method
        /// </summary>
        public static void Execute(string path, DateTime creationTimeUtc)
        {
            // SetCreationTime has the same signature, so both lookups here must keep the Utc name
            // or they would check and call the local-time method.
            if (Bindings.IsMocked(methodInfo))
            {
                // The value is not converted to UTC here. The caller or replacement must supply a
                // UTC time.
                injectedAction(path, creationTimeUtc);
                // Without this return the real method would also run and change the file's
                // creation time.
                return;
            }

            // Unmocked calls always reach the real method.
            wrapper(path, creationTimeUtc);
        }
    }
}
