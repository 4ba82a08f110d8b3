namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Auto-generated implementation of the File.Create method.
    /// DO NOT modify this code manually as it might damage the assembly.
    /// </summary>
    /// <returns>The untouched implementation of this method.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_Create7
    {
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static FuncEx<System.String,
                             System.IO.FileStream> wrapper;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static FuncEx<System.String,
                             System.IO.FileStream> injectedAction;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static MethodInfo methodInfo;
        static File_Create7()
        {
            // The single string parameter chooses the Create overload that takes only a path.
            methodInfo = typeof(System.IO.File).GetMethod("Create",
                                                          new Type[] { typeof(System.String) });
            // Both delegates start bound to the real method until injectedAction is reassigned.
            injectedAction = wrapper = (FuncEx<System.String,
            System.IO.FileStream>)Delegate.CreateDelegate(typeof(FuncEx<System.String,
                                                                        System.IO.FileStream>), methodInfo);
        }
        /// <summary>
        /// Runs the assembled delegate created and renews the linking between
        /// the interceptor and the interceptee.
        /// </summary>
        /// <param name="path">The method parameter.</param>
        /// <returns>The untouched implementation of this method.</returns>
        public static System.IO.FileStream Execute(System.String path)
        {
            // When mocking is on, the stream comes only from the replacement.
            if (Bindings.IsMocked(methodInfo))
            {
                return injectedAction(path);
            }
            // When mocking is off, the real call creates or truncates the file, and the caller
            // owns the stream.
            return wrapper(path);
        }
    }
}
