namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Auto-generated implementation of the File.Exists method.
    /// DO NOT modify this code manually as it might damage the assembly.
    /// </summary>
    /// <returns>The untouched implementation of this method.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_Exists
    {
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static FuncEx<System.String,
                             System.Boolean> wrapper;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static FuncEx<System.String,
                             System.Boolean> injectedAction;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static MethodInfo methodInfo;
        static File_Exists()
        {
            // This MethodInfo is the key Bindings uses to decide whether the existence check is
            // mocked.
            methodInfo = typeof(System.IO.File).GetMethod("Exists",
                                                          new Type[] { typeof(System.String) });
            // Both delegates start bound to the real method until injectedAction is reassigned.
            injectedAction = wrapper = (FuncEx<System.String,
            System.Boolean>)Delegate.CreateDelegate(typeof(FuncEx<System.String,
                                                                    System.Boolean>), methodInfo);
        }
        /// <summary>
        /// Runs the assembled delegate created and renews the linking between
        /// the interceptor and the interceptee.
        /// </summary>
        /// <param name="path">The method parameter.</param>
        /// <returns>The untouched implementation of this method.</returns>
        public static System.Boolean Execute(System.String path)
        {
            // When mocking is on, the answer comes only from the replacement and the file system
            // is not consulted.
            if (Bindings.IsMocked(methodInfo))
            {
                return injectedAction(path);
            }
            // When mocking is off, the real check runs, which returns false for a null or empty
            // path rather than throwing.
            return wrapper(path);
        }
    }
}
